/*
 * A star image sits at a random spot on a canvas and, once Enabled, fades in on each render frame,
 * then pulses between full and 0.4 opacity. The constructor seeds a Random from the tick count and
 * seed, then picks one of three images, a position and a fade step. Twinkle counts the pulses and
 * on the tenth re-rolls all three once and restarts from zero opacity.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FenleFen
{
    /// <summary>
    /// Interaction logic for Star.xaml
    /// </summary>
    public partial class Star : UserControl
    {
        private double stageWidth = 350;
        private double stageHeight = 200;
        private double speed;

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }
        private bool _enabled = false;
        private int count = 0;
        private bool up = true;
        
        public Star(int seed)
        {
            InitializeComponent();


            // Multiplying by seed + 1 gives stars built in the same tick different sequences, and
            // a seed of 0 still gives a nonzero factor.
            Random rand = new Random(Environment.TickCount * (seed + 1));
            Image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(MainWindow.path + string.Format(@"\res\Weather\star{0}.png", rand.Next(1, 4))));
            // Next(-50, 350) lets the star start up to 50 units past the left or top edge.
            Canvas.SetLeft(this, rand.Next(-50, (int)stageWidth));
            Canvas.SetTop(this, rand.Next(-50, (int)stageHeight));
            this.Opacity = 0;
            // Each frame adds or subtracts this step. Next(1, 10) gives 1 to 9, so the step runs
            // from 1/800 up to 9/800, about 0.011 opacity per frame, and never stands still.
            speed = rand.Next(1, 10) / 800d;

            if (!IsInDesignMode())
            {
                // Subscribed only while the star is on screen, so a star cleared from the canvas is
                // released.
                Loaded += (sender, e) => System.Windows.Media.CompositionTarget.Rendering += Twinkle;
                Unloaded += (sender, e) => System.Windows.Media.CompositionTarget.Rendering -= Twinkle;
            }
        }
        private void Twinkle(object sender, EventArgs e)
        {
            if (Enabled)
            {
                if (up) this.Opacity += speed;
                else this.Opacity -= speed;
                if (this.Opacity >= 1 && up)
                {
                    up = false;
                }
                // Because the turn point is 0.4, only the first fade-in starts from zero opacity.
                if (this.Opacity <= 0.4 && !up)
                {
                    up = true;
                    count++;

                }

                // The tenth dip triggers this on the same frame, and the count++ inside lifts
                // count to 11, so it runs once.
                if (count == 10)
                {
                    Random rand = new Random(Environment.TickCount * (count + 1));
                    Image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(MainWindow.path + string.Format(@"\res\Weather\star{0}.png", rand.Next(1, 4))));
                    Canvas.SetLeft(this, rand.Next(-50, (int)stageWidth));
                    // Unlike the constructor, the new top is 0 to 199, and the step is divided by
                    // 700.
                    Canvas.SetTop(this, rand.Next((int)stageHeight));
                    this.Opacity = 0;
                    speed = rand.Next(1, 10) / 700d;
                    count++;
                }
                // From 11, ten more dips reach 21 and stop the animation.
                if (count > 20) Enabled = false;
            }
        }
        private bool IsInDesignMode()
        {
            return (bool)System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(FrameworkElement)).Metadata.DefaultValue;
        }
    }
}
