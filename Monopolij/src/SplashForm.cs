/*
 * Shows a centered, topmost splash bitmap on its own thread, fading it in, holding it, then fading
 * it out before it closes. Two WinForms timers share the opacity and fadeStep state. The fade
 * timer moves opacity by fadeStep every 35 ms. The two-second timer calls Close, which OnClosing
 * turns into a fade-out by negating fadeStep and cancelling that first close.
 */
using System;
using System.Windows.Forms;
using Spark.Windows;
using System.ComponentModel;
using System.Drawing;
using System.Threading;

namespace Monopolij
{
    class SplashForm : LayeredWindow
    {
        private const int FadeInterval = 35;

        private double opacity;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Timer fadeTimer;
        /// <summary>
        /// Positive while fading in; OnClosing makes it negative once, which also lets the next
        /// close go through.
        /// </summary>
        private double fadeStep = 0.05;

        public SplashForm()
        {
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            ShowInTaskbar = false;

            timer = new System.Windows.Forms.Timer();
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = 2000;
            timer.Start();

            fadeTimer = new System.Windows.Forms.Timer();
            fadeTimer.Tick += new EventHandler(fadeTimer_Tick);
            fadeTimer.Interval = FadeInterval;
            fadeTimer.Start();
        }

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
                fadeTimer.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        void fadeTimer_Tick(object sender, EventArgs e)
        {
            // At 0.05 per 35 ms tick, full opacity is reached after about 20 ticks, around 700 ms.
            opacity += fadeStep;
            if (opacity > 1)
            {
                fadeTimer.Stop();
                return;
            }
            else if (opacity <= 0)
            {
                fadeTimer.Stop();
                // fadeStep is negative by now, so OnClosing does not cancel this close.
                this.Close();
            }
            else if (opacity <= 1)
            {
                // Alpha is opacity scaled to a byte, e.g. 0.5 gives 127.
                base.SetBitmap(Monopolij.Properties.Resources.Splash,
                    (byte)(opacity * 255));
            }
        }

        void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            this.Close();
        }
        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.Size = Monopolij.Properties.Resources.Splash.Size;
            base.OnLoad(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (fadeStep > 0)
            {
                fadeStep = -fadeStep;
                fadeTimer.Start();
                e.Cancel = true;
            }
            base.OnClosing(e);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Displays the splash screen on a seperate thread.
        /// </summary>
        public static void ShowSplash()
        {
            Thread th = new Thread(new ThreadStart(ShowSplashInternal));
            th.IsBackground = true;
            // The form's message loop runs on this thread and needs a single-threaded apartment;
            // as a background thread it does not keep the process alive.
            th.SetApartmentState(ApartmentState.STA);
            th.Start();
        }

        private static void ShowSplashInternal()
        {
            SplashForm sf = new SplashForm();
            Application.Run(sf);
        }
        #endregion
    }
}
