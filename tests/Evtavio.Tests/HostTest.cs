/*
 * Base class for every test class here. It starts the app in-process through Program, with the
 * console redirected to a writer kept for each test. It can log in and open a post from the list,
 * and it polls for results the app produces on other threads.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FormsPlatform;
using WordPress;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evtavio.Tests
{
    // Runs the app in the host against the site stand-in, one test at a time, since the app's
    // statics are shared. What the host prints is kept in Output.
    public abstract class HostTest
    {
        /// <summary>
        /// One site is shared by all tests, on a loopback port chosen once when the class is first
        /// used.
        /// </summary>
        protected static readonly Site Site = new Site("http://127.0.0.1:" + FreePort());
        readonly StringWriter text = new StringWriter();
        readonly TextWriter output;

        protected HostTest()
        {
            // The app writes from other threads, so writes go through a synchronized wrapper.
            // Output locks that same wrapper while it reads the buffer.
            output = TextWriter.Synchronized(text);
        }

        protected string Output
        {
            get
            {
                lock (output)
                    return text.ToString();
            }
        }

        /// <summary>
        /// Binds to port 0 so the system assigns a free port, then releases it and returns the
        /// number.
        /// </summary>
        protected static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        protected static void Wait(Func<bool> done)
        {
            // Polls every 20 ms and fails after 500 tries, which is roughly 500 × 20 ms = 10
            // seconds.
            for (int i = 0; !done(); i++)
            {
                Assert.True(i < 500, "timed out");
                Thread.Sleep(20);
            }
        }

        protected void Start(string site, string platform = "Android", string idiom = "Phone")
        {
            // The console is redirected before the app starts, so anything printed during startup
            // is captured.
            Console.SetOut(output);
            Program.Start(site, platform, idiom);
        }

        protected static void Login(string username, string password)
        {
            Program.Do("enter usernameEntry " + username);
            Program.Do("enter passwordEntry " + password);
            Program.Do("press Login");
        }

        // Logs in and opens the post in row index of the list.
        protected Page Open(int index, string platform = "Android", string idiom = "Phone")
        {
            Start(Site.Url, platform, idiom);
            Login("inspector", "Harbour-2026");
            // The list loads asynchronously, so picking waits until the ItemsPage shows both
            // posts.
            Wait(() => Program.Shown is Views.ItemsPage page && page.FindByName<ListView>("ItemsListView").ItemsSource is System.Collections.IList items && items.Count == 2);
            Program.Do("pick " + index);
            Wait(() => Program.Shown is Views.ItemDetailPage);
            return Program.Shown;
        }
    }
}
