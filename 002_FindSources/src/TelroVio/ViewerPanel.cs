/*
 * StackPanel that detects a press-and-hold of the left mouse button. A press starts a
 * DispatcherTimer set to MilliSecondsToWait. If the timer ticks before release,
 * handleOnHold_Delegate runs and the timer is torn down. A release stops any running timer and
 * then runs handleOnHoldRemove_Delegate. Both callbacks are invoked synchronously through the
 * application dispatcher with the panel as sender.
 */
using System;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelroVio
{
    class ViewerPanel : StackPanel
    {

        public delegate void HandleOnHOld_delegate(object sender, EventArgs e);
        public delegate void HandleOnHoldRemove_delegate(object sender, EventArgs e);

        private int _milliSecondsTowait;
        private DispatcherTimer _timer;

        public HandleOnHOld_delegate handleOnHold_Delegate;

        public HandleOnHoldRemove_delegate handleOnHoldRemove_Delegate;
        
        public ViewerPanel() {
            PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
            PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            
        }

        public int MilliSecondsToWait
        {
            get
            {
                return _milliSecondsTowait;
            }
            set
            {
                _milliSecondsTowait = value;
            }
        }

        public DispatcherTimer Timer
        {
            get
            {
                return _timer;
            }
            set
            {
                _timer = value;
            }
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A release before the tick cancels the hold, so the hold callback never runs for a
            // short click.
            if (Timer != null && Timer.IsEnabled)
                ResetAndRemoveTimer();

            // The release callback runs on every release, whether or not the hold already fired.
            if(handleOnHoldRemove_Delegate != null)
                System.Windows.Application.Current.Dispatcher.Invoke(handleOnHoldRemove_Delegate, this, e);

               
          
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each press creates a fresh timer, and the interval is read from MilliSecondsToWait
            // at that moment, so a changed value applies from the next press.
            Timer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher)
            {
                Interval = TimeSpan.FromMilliseconds(MilliSecondsToWait)
            };
            Timer.Tick += Timer_Tick;
            Timer.IsEnabled = true;
            Timer.Start();
        
        }

        /// <summary>
        /// The timer is stopped and dropped after its first tick, so the hold callback fires at
        /// most once per press.
        /// </summary>
        public void Timer_Tick(object sender, EventArgs e)
        {
            
            if(handleOnHold_Delegate != null)
                System.Windows.Application.Current.Dispatcher.Invoke(handleOnHold_Delegate, this, e);

            (sender as DispatcherTimer).Stop();
            ResetAndRemoveTimer();
        }


        /// <summary>
        /// Unhooks the tick handler and clears the reference so the dropped timer no longer calls
        /// back into this panel; does nothing when no timer exists.
        /// </summary>
        private void ResetAndRemoveTimer()
        {
            if (Timer == null) { return; }
            Timer.Tick -= Timer_Tick;
            Timer.IsEnabled = false;
            Timer.Stop();
            Timer = null;
        }
    }
}
