/*
 * Shows a "please wait" window on its own STA thread with its own dispatcher loop, so the window
 * keeps responding while the calling UI thread blocks on service calls. ThreadStartingPoint starts
 * the window and AbortThread ends it; the shared flag makes AbortThread do nothing unless a start
 * was recorded, so a second call has no effect.
 */
using System;
using System.Threading;
using System.Windows.Threading;

namespace TorviVio
{
    public static class Gest_Attente
    {
        static WPF_Attente att;
        static Thread thread_NewAttente;
        private static bool blActive = false;

        internal static void ThreadStartingPoint()
        {
            try
            {
                thread_NewAttente = new Thread(() =>
                {
                    att = new WPF_Attente("Veuillez patientez...");
                    att.Topmost = true;
                    att.Show();
                    // Blocks this thread in the message loop, which keeps the window alive until
                    // AbortThread ends the thread.
                    Dispatcher.Run();
                });
                // The flag is set before Start, so a following AbortThread always finds the thread
                // recorded.
                blActive = true;
                thread_NewAttente.SetApartmentState(ApartmentState.STA);
                thread_NewAttente.Start();
            }
            catch (Exception)
            {
            }

        }

        internal static void AbortThread()
        {
            if (blActive == true)
            {
                try
                {
                    Thread.Sleep(500);
                    thread_NewAttente.Abort();
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Clearing the flag in finally marks the window as gone even when the abort
                    // itself throws.
                    blActive = false;
                }
            }
        }
    }
}
