/*
 * Locks the Windows workstation after a configured number of idle minutes, using one shared
 * instance. Start, or an options update, reads IdleMinutesBeforeLockout. When that value differs
 * from the stored limit, it subscribes to global mouse-up and key-press hooks and rebuilds a
 * 15-second polling timer on a background worker. Each hooked input calls ResetTimer, which
 * records the time of the last activity. Each tick compares that time with the limit and calls
 * LockWorkStation once per idle period. Stop and Dispose remove the timer and unsubscribe the
 * hooks.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using OmegaSecurity.Components;
using OmegaSecurity.Models;
using MilaRix;
using MilaRix.Models;

namespace OmegaSecurity.Utils
{

    public class WindowLockoutController:IDisposable
    {
        /// <summary>
        /// Created on first access through Instance; Dispose clears it so the next access builds a
        /// new controller.
        /// </summary>
        static WindowLockoutController instance = null;
        
        System.Timers.Timer timer;

        /// <summary>
        /// The last idle limit applied, in minutes, where 0 means no lockout; SetupLockingTimer
        /// acts only when the option differs from this value.
        /// </summary>
        private int maxMinutes;
        
        private IObjectSpace space;

        /// <summary>
        /// Set once the workstation is locked, so later ticks do not lock it again until input
        /// resets the flag.
        /// </summary>
        private bool locked = false;

        /// <summary>
        /// Time of the last input seen by the hooks, or of the timer's start.
        /// </summary>
        private DateTime resetDate = DateTime.MinValue;

        #region Singleton Implementation
        WindowLockoutController()
        {
            
            ApplicationOptions.ApplicationOptionsUpdated += new EventHandler(ApplicationOptions_ApplicationOptionsUpdated);
        }

        public static WindowLockoutController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WindowLockoutController();
                }
                return instance;
            }
        }
        #endregion

        public void Start()
        {
            
            SetupLockingTimer();

        }

        public void Stop()
        {
            DestroyLockingTimer();
            // Zeroing the limit makes the next SetupLockingTimer treat any nonzero option as a
            // change and rebuild the timer.
            maxMinutes = 0;
        }

        void ApplicationOptions_ApplicationOptionsUpdated(object sender, EventArgs e)
        {
            SetupLockingTimer();
        }
        void SetupLockingTimer()
        {
            // The object space is created once and reused for every later options read.
            if (space == null)
            {
                space = AppHelper.Application.CreateObjectSpace();
            }
            int minutes = ApplicationOptions.GetInstance<OmegaSecurityOptions>(space).IdleMinutesBeforeLockout;
            if (minutes != maxMinutes)
            {
                maxMinutes = minutes;
                if (maxMinutes == 0)
                    DestroyLockingTimer();


                if (timer == null)
                {
                    OmegaSecurity.Components.HookManager.MouseUp+=new MouseEventHandler(HookManager_MouseUp);
                    OmegaSecurity.Components.HookManager.KeyPress+=new KeyPressEventHandler(HookManager_KeyPress);
                    using (System.ComponentModel.BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                            worker.RunWorkerAsync(); ;
                        
                    }
                }
            }
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            DestroyLockingTimer();

            if (maxMinutes > 0)
            {
                timer = new System.Timers.Timer();
                timer.AutoReset = true;
                timer.Interval = 15000;
                timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
                ResetTimer();
                timer.Start();
            } 
        }

        void HookManager_MouseUp(object sender, MouseEventArgs e)
        {
            ResetTimer();
        }

        void HookManager_KeyPress(object sender, KeyPressEventArgs e)
        {
            ResetTimer();
        }


        void DestroyLockingTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Elapsed -= new System.Timers.ElapsedEventHandler(timer_Elapsed);
                timer.Dispose();
                timer = null;
                OmegaSecurity.Components.HookManager.MouseUp -= new MouseEventHandler(HookManager_MouseUp);
                OmegaSecurity.Components.HookManager.KeyPress -= new KeyPressEventHandler(HookManager_KeyPress);

            }
        }

        void ResetTimer()
        {
            locked = false;
            resetDate = DateTime.Now;
        }

        void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!locked)
            {
                // The check runs only every 15 seconds, so locking can lag the limit by up to one
                // interval. With a 5-minute limit, a tick 300 seconds after the last input gives
                // exactly 5, which is not greater, so the lock comes at the 315-second tick.
                if (DateTime.Now.Subtract(resetDate).TotalMinutes > maxMinutes)
                {
                    locked = true;
                    System.Diagnostics.Process.Start("rundll32.exe", "user32.dll,LockWorkStation");
                }


            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (instance == this)
            {
                instance = null;
            }
            
            Dispose(true);
            
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyLockingTimer();
            }
        }


        #endregion


        ~WindowLockoutController()
        {
            Dispose(false);
        }



        
    }
}
