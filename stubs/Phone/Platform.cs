// Stand-in for the phone's Xamarin.Forms platform (Xamarin.Forms.Platform.Android): the services
// Xamarin.Forms asks of a platform (main thread, timers, sizes, device facts, system resources)
// and the phone's one UI thread, on which all of the app's code runs.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// The UI thread: a queue of work (posts, BeginInvokeOnMainThread, timers, await continuations)
    /// that the thread handing in an input runs until the app is idle.
    /// </summary>
    sealed class UiThread : SynchronizationContext
    {
        public static readonly UiThread Instance = new UiThread();
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int operations; // async void methods that have not ended yet

        public override SynchronizationContext CreateCopy() => this;
        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() { if (Interlocked.Decrement(ref operations) < 0) operations = 0; }

        public void Reset()
        {
            while (queue.TryTake(out _)) { }
            operations = 0;
        }

        /// <summary>
        /// Runs the action and all it leads to, until nothing is left to run, or what is left
        /// waits for the person (a dialog), or nothing has come for a while.
        /// </summary>
        public void Run(Action action, Func<bool> waitingForPerson, Action<Exception> onError, Action afterEach)
        {
            var old = Current;
            SetSynchronizationContext(this);
            try
            {
                for (var work = action; work != null;)
                {
                    try { work(); afterEach(); }
                    catch (Exception e) { onError(e); }
                    if (!queue.TryTake(out work) && operations > 0 && !waitingForPerson() && !queue.TryTake(out work, 2000))
                        operations = 0; // what is still running waits for something that does not come: stop waiting for it
                }
            }
            finally { SetSynchronizationContext(old); }
        }
    }

    sealed class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => SynchronizationContext.Current != UiThread.Instance;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => UiThread.Instance.Post(_ => action(), null);
        public Ticker CreateTicker() => new NoTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size == NamedSize.Micro ? 10 : size == NamedSize.Small ? 12 : size == NamedSize.Large ? 18 : 14;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on this phone");
        public void OpenUriAction(Uri uri) { }
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 20));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
        }

        /// <summary>No frames are drawn, so animations jump to their end.</summary>
        sealed class NoTicker : Ticker
        {
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }
    }

    sealed class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
