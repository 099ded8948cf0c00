/*
 * Shows a weather picture built from a main Image and up to four overlay layers (Layer1 to
 * Layer4), chosen by an integer state. SetWeatherState switches straight to a state with no
 * animation. FlipWeatherPic plays an out storyboard for the current state, and when it completes,
 * Storyboard_Completed brings in the next state through FlipWeatherIn. States 1, 3, 4, 6, 7, 12
 * and 13 have their own AnimN_In methods that lay out clouds or rain and start a matching
 * storyboard; every other state loads one numbered picture and uses the shared Anim_In and
 * Anim_Out storyboards. lastAnim and nextState link the two halves of a flip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace FenleFen.Widgets.WeatherClock
{
    public partial class WeatherPic : UserControl
    {
		/// <summary>
		/// State currently on screen. Anim_Out reads it to pick the out storyboard, and both
		/// SetWeatherState and FlipWeatherIn update it.
		/// </summary>
		int lastAnim = 1;

		/// <summary>
		/// State waiting to be brought in. FlipWeatherPic sets it and Storyboard_Completed reads it
		/// when the out storyboard ends, so a second flip before then replaces the first target.
		/// </summary>
		int nextState = 1;
        public WeatherPic()
        {
            this.InitializeComponent();
        }
		
		/// <summary>
		/// Applies state n at once, with the same pictures and geometry as the matching AnimN_In
		/// method but no storyboard. Setting lastAnim here makes the next FlipWeatherPic play the
		/// out storyboard that fits what is on screen.
		/// </summary>
		public void SetWeatherState(int n)
		{
			lastAnim = n;
			// The previous state's layers, sizes and hidden main picture are cleared first, as the
			// AnimN_In methods do.
			Resetlayers();
			// Resetlayers leaves Image.Opacity alone, and states 7 and 12 set it to 0, so it is
			// restored here or a later state would stay invisible.
			Image.Opacity = 1;
			switch (n )
			{
				case 1:
					Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_01.png"));
					break;
				case 3:
					{
						Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_01.png"));
						// Layers are made visible directly here, because no storyboard runs; the
						// AnimN_In methods leave them at the opacity 0 set by Resetlayers.
						Layer1.Opacity = 1;
						Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_2.png"));
						Layer1.Margin = new Thickness(30, 50, 0, 0);
						Layer1.Width = 80;
						Layer1.Height = 80;
						Layer1.Stretch = System.Windows.Media.Stretch.Fill;
					}
					break;
				case 4:
					{
						Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_01.png"));
						Layer1.Opacity = 1;
						Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_3.png"));
						Layer1.Margin = new Thickness(60, 50, 0, 0);
						Layer1.Width = 80;
						Layer1.Height = 80;
						Layer1.Stretch = System.Windows.Media.Stretch.Fill;

						Layer2.Opacity = 1;
						Layer2.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_3.png"));
						Layer2.Margin = new Thickness(-40, 65, 0, 0);
						Layer2.Width = 80;
						Layer2.Height = 80;
						Layer2.Stretch = System.Windows.Media.Stretch.Fill;
					}
					break;
				case 6:
					{
						Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_01.png"));
						Layer1.Opacity = 1;
						Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_4.png"));
						Layer1.Margin = new Thickness(20, 50, 0, 0);
						Layer1.Width = 80;
						Layer1.Height = 80;
						Layer1.Stretch = System.Windows.Media.Stretch.Fill;
						
						Layer2.Opacity = 1;
						Layer2.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_4.png"));
						Layer2.Margin = new Thickness(-20, 65, 0, 0);
						Layer2.Width = 80;
						Layer2.Height = 80;
						Layer2.Stretch = System.Windows.Media.Stretch.Fill;
					}
					break;
				case 7:
					{
						// State 7 hides the main picture and shows only two clouds; Image.Source
						// stays null from Resetlayers.
						Image.Opacity = 0;
						
						Layer1.Opacity = 1;
						Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_5.png"));
						Layer1.Margin = new Thickness(20, 45, 0, 0);
						Layer1.Width = 80;
						Layer1.Height = 80;
						Layer1.Stretch = System.Windows.Media.Stretch.Fill;
						
						Layer2.Opacity = 1;
						Layer2.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_2.png"));
						Layer2.Margin = new Thickness(-15, 60, 0, 0);
						Layer2.Width = 90;
						Layer2.Height = 80;
						Layer2.Stretch = System.Windows.Media.Stretch.Fill;
					}
					break;
				case 12:
					{
						Image.Opacity = 0;
						
						Layer1.Opacity = 1;
						Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_8.png"));
						Layer1.Margin = new Thickness(0, 40, 0, 0);
						Layer1.Width = 100;
						Layer1.Height = 100;
						Layer1.Stretch = System.Windows.Media.Stretch.Fill;

						Layer3.Opacity = 1;
						Layer3.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "rain.png"));
						Layer3.Margin = new Thickness(5, 80, 0, 0);
						Layer3.Width = 100;
						Layer3.Height = 35;
						Layer3.Stretch = System.Windows.Media.Stretch.Fill;
					}
					break;
				case 13:
					{						
						Layer1.Opacity = 1;

						// State 13 shrinks the main picture to 90 by 88 and gives it a left margin
						// of 30 so the cloud and rain sit beside it. Resetlayers restores auto
						// size and zero margin for the next state.
						Image.Width = 90;
						Image.Height = 88;
						Image.Margin = new Thickness(30, 0, 0, 0);
						Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_01.png"));
						Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_8.png"));
						Layer1.Margin = new Thickness(0, 45, 0, 0);
						Layer1.Width = 100;
						Layer1.Height = 100;
						Layer1.Stretch = System.Windows.Media.Stretch.Fill;

						Layer3.Opacity = 1;
						Layer3.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "rain.png"));
						Layer3.Margin = new Thickness(5, 85, 0, 0);
						Layer3.Width = 100;
						Layer3.Height = 35;
						Layer3.Stretch = System.Windows.Media.Stretch.Fill;
					}
					break;
				default:
					{
						// States without their own case load one picture whose number is padded to
						// two digits: n = 5 gives m_weather_05.png, and n = 15 gives
						// m_weather_15.png.
						if (n < 10)
							Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_0" + n.ToString() + ".png"));
						else
							Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_" + n.ToString() + ".png"));
					}
					break;
			}
		}

		/// <summary>
		/// Clears every picture source and returns margins to zero and sizes to NaN, which WPF
		/// treats as auto size. Layer opacities go to 0, but Image.Opacity and each layer's Stretch
		/// are not touched, so callers set those themselves.
		/// </summary>
		public void Resetlayers()
		{
			Image.Source = null;
			Image.Margin = new Thickness(0, 0, 0, 0);
			Image.Width = double.NaN;
			Image.Height = double.NaN;
			
			Layer1.Opacity = 0;
            Layer1.Source = null;
			Layer1.Margin = new Thickness(0, 0, 0, 0);
			Layer1.Width = double.NaN;
			Layer1.Height = double.NaN;
            
			Layer2.Opacity = 0;
            Layer2.Source = null;
			Layer2.Margin = new Thickness(0, 0, 0, 0);
			Layer2.Width = double.NaN;
			Layer2.Height = double.NaN;
            
			Layer3.Opacity = 0;
            Layer3.Source = null;
			Layer3.Margin = new Thickness(0, 0, 0, 0);
			Layer3.Width = double.NaN;
			Layer3.Height = double.NaN;
            
			Layer4.Opacity = 0;
            Layer4.Source = null;
			Layer4.Margin = new Thickness(0, 0, 0, 0);
			Layer4.Width = double.NaN;
			Layer4.Height = double.NaN;
		}

		/// <summary>
		/// A flip has two steps. The out storyboard for the current state plays first, and its
		/// Completed handler (wired in XAML on every *_Out storyboard) brings in nextState.
		/// </summary>
		public void FlipWeatherPic(int n)
		{
			// Stored before the out storyboard starts, because its Completed handler reads
			// nextState rather than receiving it.
			nextState = n;
			FlipWeatherOut(lastAnim);
		}

		/// <summary>
		/// Recording n in lastAnim here is what lets the following flip choose the out storyboard
		/// for this state.
		/// </summary>
		private void FlipWeatherIn(int n)
        {
			lastAnim = n;
			switch (n)
			{
					//全部转动动画
				case 1:
					Anim1_In();
					break;
				
					//动态元素动画
				case 3:
					Anim3_In();
					break;
				case 4:
					Anim4_In();
					break;
				case 6:
					Anim6_In();
					break;
				case 7:
					Anim7_In();
					break;
				case 12:
					Anim12_In();
					break;
				case 13:
					Anim13_In();
					break;
					
					//静态元素动画
				default:
	            	// The default branch only starts the shared in storyboard, because
	            	// Storyboard_Completed has already reset the layers and loaded the numbered
	            	// picture.
	            	Storyboard story_in = (Storyboard)Image.Resources[ "Anim_In" ];
		        	story_in.Begin();
		        	break;
			}
        }

		/// <summary>
		/// The argument is not used. Anim_Out reads lastAnim, which still holds the outgoing state
		/// at this point.
		/// </summary>
		private void FlipWeatherOut(int n)
        {
			Anim_Out();
        }

		private void Storyboard_Completed(object sender, EventArgs e)
		{
			// This list, FlipWeatherIn's cases and Anim_Out's list must hold the same states.
			// States outside it are reset and loaded here, while states in it are reset and loaded
			// by their own AnimN_In method. For nextState = 2, m_weather_02.png is loaded here,
			// then FlipWeatherIn plays Anim_In.
			if (nextState != 1 && nextState != 3 && nextState != 4 && nextState != 6 && nextState != 7 && nextState != 12 && nextState != 13 )
			{
				Resetlayers();
				if (nextState < 10)
					Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_0" + nextState.ToString() + ".png"));
				else
					Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_" + nextState.ToString() + ".png"));
			}
			FlipWeatherIn(nextState);
		}

		private void Storyboard_Completed_1(object sender, EventArgs e)
		{

		}
		
		/// <summary>
		/// Returns the main picture to full opacity once the animation raising this event finishes.
		/// </summary>
		private void DoubleAnimation_Completed(object sender, EventArgs e)
		{
			Image.Opacity = 1;
		}
		
		/// <summary>
		/// Resets the layers, loads m_weather_01.png, then starts the Anim1_In storyboard kept in
		/// Image's resources.
		/// </summary>
		public void Anim1_In(){
			Resetlayers();
			Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_01.png"));
			Storyboard anim1_in = (Storyboard)Image.Resources[ "Anim1_In" ];
        	anim1_in.Begin();
		}
		
		public void Anim_Out(){
			// Animated states each have an out storyboard whose key is built from the state
			// number, so lastAnim = 12 looks up Anim12_Out. Each such key has to exist in
			// Image.Resources. All other states share Anim_Out.
			if( lastAnim == 1 || lastAnim == 3 || lastAnim == 4 || lastAnim == 6 || lastAnim == 7 || lastAnim == 12 || lastAnim == 13 )
          	{
            	Storyboard story_out = (Storyboard)Image.Resources[ string.Format( "Anim{0}_Out", lastAnim ) ];
            	story_out.Begin();
          	}
          	else //静态元素的退出动画
	       	{
            	Storyboard story_out = (Storyboard)Image.Resources[ "Anim_Out" ];
            	story_out.Begin();
	        }
		}
		
		public void Anim3_In(){
			// Same picture, cloud position and size as case 3 of SetWeatherState, but Layer1 keeps
			// opacity 0 from Resetlayers, so making it visible is left to the storyboard.
			Resetlayers();
			Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_01.png"));
			Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_2.png"));
			Layer1.Margin = new Thickness(30, 50, 0, 0);
			Layer1.Width = 80;
			Layer1.Height = 80;
			Layer1.Stretch = System.Windows.Media.Stretch.Fill;
			Storyboard anim3_in = (Storyboard)Image.Resources[ "Anim3_In" ];
        	anim3_in.Begin();
		}
		
		public void Anim4_In(){
			// Loads two copies of cloud_3.png. Layer2 takes a left margin of -40 and a top margin
			// of 65, matching case 4 of SetWeatherState.
			Resetlayers();
			Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_01.png"));
			Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_3.png"));
			Layer1.Margin = new Thickness(60, 50, 0, 0);
			Layer1.Width = 80;
			Layer1.Height = 80;
			Layer1.Stretch = System.Windows.Media.Stretch.Fill;
			
			Layer2.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_3.png"));
			Layer2.Margin = new Thickness(-40, 65, 0, 0);
			Layer2.Width = 80;
			Layer2.Height = 80;
			Layer2.Stretch = System.Windows.Media.Stretch.Fill;
			
			Storyboard anim4_in = (Storyboard)Image.Resources[ "Anim4_In" ];
        	anim4_in.Begin();
		}
		
		public void Anim6_In(){
			// Same layout as case 6 of SetWeatherState: cloud_4.png on both Layer1 and Layer2,
			// with Layer2 at a left margin of -20 and a top of 65.
			Resetlayers();
			Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_01.png"));
			Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_4.png"));
			Layer1.Margin = new Thickness(20, 50, 0, 0);
			Layer1.Width = 80;
			Layer1.Height = 80;
			Layer1.Stretch = System.Windows.Media.Stretch.Fill;
			
			Layer2.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_4.png"));
			Layer2.Margin = new Thickness(-20, 65, 0, 0);
			Layer2.Width = 80;
			Layer2.Height = 80;
			Layer2.Stretch = System.Windows.Media.Stretch.Fill;
			
			Storyboard anim6_in = (Storyboard)Image.Resources[ "Anim6_In" ];
        	anim6_in.Begin();
		}
		
		public void Anim7_In(){
			// No main picture is loaded, so Image stays empty and only the two clouds on Layer1
			// and Layer2 come in, matching case 7.
			Resetlayers();
			Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_5.png"));
			Layer1.Margin = new Thickness(20, 45, 0, 0);
			Layer1.Width = 80;
			Layer1.Height = 80;
			Layer1.Stretch = System.Windows.Media.Stretch.Fill;
			
			Layer2.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_2.png"));
			Layer2.Margin = new Thickness(-15, 60, 0, 0);
			Layer2.Width = 90;
			Layer2.Height = 80;
			Layer2.Stretch = System.Windows.Media.Stretch.Fill;
			
			Storyboard anim7_in = (Storyboard)Image.Resources[ "Anim7_In" ];
        	anim7_in.Begin();
		}
		
		public void Anim12_In(){
			// Image has no source and Layer2 stays empty; only the cloud on Layer1 and the 100 by
			// 35 rain strip on Layer3 are laid out, as in case 12.
			Resetlayers();
			Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_8.png"));
			Layer1.Margin = new Thickness(0, 40, 0, 0);
			Layer1.Width = 100;
			Layer1.Height = 100;
			Layer1.Stretch = System.Windows.Media.Stretch.Fill;
			
			Layer3.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "rain.png"));
			Layer3.Margin = new Thickness(5, 80, 0, 0);
			Layer3.Width = 100;
			Layer3.Height = 35;
			Layer3.Stretch = System.Windows.Media.Stretch.Fill;
			
			Storyboard anim12_in = (Storyboard)Image.Resources[ "Anim12_In" ];
        	anim12_in.Begin();
		}
		
		public void Anim13_In(){
			// The Image size and margin set below are what Resetlayers undoes before the next
			// state is shown.
			Resetlayers();
			
			Image.Width = 90;
			Image.Height = 88;
			Image.Margin = new Thickness(30, 0, 0, 0);
			Image.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "m_weather_01.png"));
			Layer1.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "cloud_8.png"));
			Layer1.Margin = new Thickness(0, 45, 0, 0);
			Layer1.Width = 100;
			Layer1.Height = 100;
			Layer1.Stretch = System.Windows.Media.Stretch.Fill;
			
			Layer3.Source = new BitmapImage(new Uri(WeatherClockWidget.path + "\\Widgets\\WeatherClock\\Resources\\Weather\\" + "rain.png"));
			Layer3.Margin = new Thickness(5, 85, 0, 0);
			Layer3.Width = 100;
			Layer3.Height = 35;
			Layer3.Stretch = System.Windows.Media.Stretch.Fill;
			
			Storyboard anim13_in = (Storyboard)Image.Resources[ "Anim13_In" ];
        	anim13_in.Begin();
		}
    }
}
