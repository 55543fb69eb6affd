// Stands in for the phone: what Xamarin.Forms' Android platform head sets up (Forms.Init) — the main
// thread, platform services (timers, animation ticker, sizes), system styles, the app's storage.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static Xamarin.Essentials.FileSystem;

namespace CyreDor.Host
{
    // The UI thread: runs posted work in order; its SynchronizationContext brings `await` back to it.
    internal sealed class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly List<Exception> _crashes = new List<Exception>();
        private readonly Thread _thread;
        private int _pending;

        public MainThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public static long Now => Environment.TickCount64;
        public long LastActivity { get; set; } = Now;
        public bool IsCurrent => Thread.CurrentThread == _thread;
        public bool Idle => Volatile.Read(ref _pending) == 0;
        // What the platform does after each piece of work (its layout/draw pass).
        public Action Frame { get; set; }

        public void Post(Action action)
        {
            Interlocked.Increment(ref _pending);
            _queue.Add(action);
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
        public override SynchronizationContext CreateCopy() => this;

        // Runs the action on this thread and waits; its exception comes back to the caller.
        public void Invoke(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            var done = new TaskCompletionSource<bool>();
            Post(() =>
            {
                try { action(); done.SetResult(true); }
                catch (Exception e) { done.SetException(e); }
            });
            done.Task.GetAwaiter().GetResult();
        }

        // An exception escaping posted work crashes the app on a phone: it is kept and reported.
        public void ThrowCrash()
        {
            Exception crash;
            lock (_crashes)
            {
                crash = _crashes.FirstOrDefault();
                _crashes.Clear();
            }
            if (crash != null)
                throw new InvalidOperationException("The app crashed on the main thread: " + crash.Message, crash);
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                    Frame?.Invoke();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("crash: " + e);
                    lock (_crashes)
                        _crashes.Add(e);
                }
                LastActivity = Now;
                Interlocked.Decrement(ref _pending);
            }
        }
    }

    internal sealed class PlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();
        // Android's text sizes (dp), by NamedSize: Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption.
        private static readonly double[] NamedSizes = { 14, 10, 14, 17, 22, 16, 96, 24, 16, 12 };
        private readonly MainThread _main;
        private readonly List<(long Due, Timer Timer)> _timers = new List<(long, Timer)>();

        public PlatformServices(MainThread main) => _main = main;

        public bool IsInvokeRequired => !_main.IsCurrent;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light here, whereas on Android Forms reports the device's dark or light system
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _main.Post(action);
        public Ticker CreateTicker() => new PhoneTicker(_main);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => NamedSizes[(int)size];
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
        /// <summary>
        /// This only prints the URI, whereas on Android Forms starts an activity to open it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("open " + uri);
        /// <summary>
        /// This only prints "quit", whereas on Android Forms finishes the app's activity.
        /// </summary>
        public void QuitApplication() => Console.WriteLine("quit");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            (long, Timer) entry = default;
            var timer = new Timer(_ =>
            {
                lock (_timers)
                    _timers.Remove(entry);
                entry.Item2.Dispose();
                _main.Post(() =>
                {
                    if (callback())
                        StartTimer(interval, callback);
                });
            });
            entry = (MainThread.Now + (long)interval.TotalMilliseconds, timer);
            lock (_timers)
                _timers.Add(entry);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public bool TimerDueWithin(long milliseconds)
        {
            lock (_timers)
                return _timers.Any(t => t.Due - MainThread.Now < milliseconds);
        }

        // What the native views would measure: text at half an em per character, wrapped to the width;
        // other views take the room they are given.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            switch (view)
            {
                case Label label:
                    return Text(label.FormattedText?.ToString() ?? label.Text, label.FontSize, widthConstraint, 0);
                case Button button:
                    return Text(button.Text, button.FontSize, widthConstraint, 32);
                case Image image:
                    // Any image with a source measures a fixed 40 by 40 here, whereas Android
                    // measures the loaded bitmap.
                    return new SizeRequest(image.Source == null ? Size.Zero : new Size(40, 40));
                case ActivityIndicator _:
                case Switch _:
                    return new SizeRequest(new Size(48, 48));
                case Entry _:
                case SearchBar _:
                case Editor _:
                    heightConstraint = 48;
                    break;
            }
            double Fill(double constraint) => double.IsInfinity(constraint) ? 40 : constraint;
            return new SizeRequest(new Size(Fill(widthConstraint), Fill(heightConstraint)), new Size(40, 40));
        }

        private static SizeRequest Text(string text, double fontSize, double widthConstraint, double padding)
        {
            var maxWidth = Math.Max(widthConstraint - padding, fontSize);
            double width = 0, lines = 0;
            foreach (var line in (text ?? "").Split('\n'))
            {
                var lineWidth = line.Length * fontSize * 0.5;
                width = Math.Max(width, Math.Min(lineWidth, maxWidth));
                lines += Math.Max(1, Math.Ceiling(lineWidth / maxWidth));
            }
            return new SizeRequest(new Size(Math.Ceiling(width + padding), Math.Ceiling(lines * fontSize * 1.2 + padding / 2)));
        }
    }

    // Animation frames every 16 ms on the main thread while Forms has animations running.
    internal sealed class PhoneTicker : Ticker
    {
        private readonly MainThread _main;
        private Timer _timer;
        private int _queued;

        public PhoneTicker(MainThread main) => _main = main;

        // Forms has animations running.
        public bool Running => Volatile.Read(ref _timer) != null;

        protected override void EnableTimer() => _timer = new Timer(_ =>
        {
            if (Interlocked.Exchange(ref _queued, 1) == 0)
                _main.Post(() =>
                {
                    _queued = 0;
                    SendSignals();
                });
        }, null, 16, 16);

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    internal sealed class PhoneInfo : DeviceInfo
    {
        private Size _size;

        public Size Size
        {
            get => _size;
            set
            {
                _size = value;
                CurrentOrientation = value.Width > value.Height ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
                OnPropertyChanged(nameof(ScaledScreenSize));
            }
        }

        public override Size ScaledScreenSize => _size;
        public override Size PixelScreenSize => new Size(_size.Width * ScalingFactor, _size.Height * ScalingFactor);
        /// <summary>
        /// This density is fixed, whereas Android reports the density of the actual display.
        /// </summary>
        public override double ScalingFactor => 2.625;
    }

    // The theme's text styles (Device.Styles) that Forms asks the platform for.
    internal sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var styles = new ResourceDictionary();
            foreach (var (key, size) in new[] { (Device.Styles.TitleStyleKey, 22), (Device.Styles.SubtitleStyleKey, 16), (Device.Styles.BodyStyleKey, 14),
                (Device.Styles.CaptionStyleKey, 12), (Device.Styles.ListItemTextStyleKey, 16), (Device.Styles.ListItemDetailTextStyleKey, 14) })
                styles[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = (double)size } } };
            return styles;
        }
    }

    // The app's private storage (Forms keeps downloaded images there): "storage" in the data folder.
    internal sealed class AppStorage : IIsolatedStorageFile
    {
        private static string Full(string path) => Path.Combine(AppDataDirectory, "storage", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Full(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    // Application.Properties, kept in properties.json in the data folder of the current start.
    internal sealed class PropertyStore : IDeserializer
    {
        public string Folder { get; set; }

        private string Path => System.IO.Path.Combine(Folder, "properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(Path))
                foreach (var p in JsonDocument.Parse(File.ReadAllText(Path)).RootElement.EnumerateObject())
                    properties[p.Name] = p.Value.ValueKind switch
                    {
                        JsonValueKind.True => true,
                        JsonValueKind.False => false,
                        JsonValueKind.Number => p.Value.TryGetInt32(out var i) ? i : (object)p.Value.GetDouble(),
                        _ => p.Value.GetString(),
                    };
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Folder);
            lock (this)
                File.WriteAllText(Path, JsonSerializer.Serialize(properties));
            return Task.CompletedTask;
        }
    }
}
