/*
 * Lets only one copy of the application run at a time by holding a named system mutex; the first
 * instance shows the main form, and each later instance passes its command line to the running
 * instance through the IPC client's remote object, then exits.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Remoting.Channels;

namespace GaldaRen
{
    internal sealed class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            bool createdNew = false;

            //複数起動防止設定
            using (var mutex = new Mutex(false, "com.talvizo.JpegFiler"))
            {
                try
                {
                    try
                    {
                        // A zero timeout tests ownership without blocking, so a second launch
                        // returns at once.
                        createdNew = mutex.WaitOne(0);
                    }
                    catch (AbandonedMutexException)
                    {
                        // An abandoned mutex still passes ownership to this thread, so a crashed
                        // earlier instance does not block new launches.
                        createdNew = true;
                    }
                    if (createdNew)
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);

                        Application.Run(new MainForm());
                    }
                    else
                    {
                        // Unlike args, this array also carries the executable path as its first
                        // element.
                        var commandLineArgs = Environment.GetCommandLineArgs();
                        var ipcClient = new ClIpcClient();
                        ipcClient.remoteObject.DataTransfer(commandLineArgs);

                        //ClIpcClientを使って既に起動してるアプリに引数渡す
                    }
                }
                finally
                {
                    // Only the owning thread may release the mutex; releasing it from a non-owner
                    // throws.
                    if (createdNew) mutex.ReleaseMutex();
                    mutex.Close();
                }
            }
        }
    }
}
