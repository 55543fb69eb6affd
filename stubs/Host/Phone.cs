// Stands in for the phone: the Android platform head and its renderers' part of running the app —
// the app's start, page lifecycle (Appearing/Disappearing), layout at the screen size, alerts.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CyreDor.Host
{
    public sealed class Phone
    {
        private static MainThread s_main;
        private static PlatformServices s_services;
        private static PhoneInfo s_info;
        private static PropertyStore s_store;
        private static int s_requests;
        private static Phone s_current;

        private readonly ConcurrentQueue<string> _alerts = new ConcurrentQueue<string>();
        private readonly ConcurrentQueue<string> _answers = new ConcurrentQueue<string>();
        private readonly ConditionalWeakTable<Element, object> _attached = new ConditionalWeakTable<Element, object>();
        private Page[] _shown = new Page[0];

        private Phone()
        {
        }

        public Application App { get; private set; }
        public IReadOnlyList<string> Alerts => _alerts.ToArray();

        // The top popup, else the page shown in the top modal page or the main page.
        public Page CurrentPage => Invoke(() => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? Chain(Top()).Last());

        private static Rectangle FullScreen => new Rectangle(Point.Zero, s_info.Size);

        // Starts the app as the platform head does; dataDir sets CYREDOR_DATA_DIR, the app's data folder;
        // ioc (an IoC subclass) may replace registrations.
        public static Phone Start(string dataDir = null, IoC ioc = null)
        {
            if (dataDir != null)
                Environment.SetEnvironmentVariable("CYREDOR_DATA_DIR", dataDir);
            Init();
            s_info.Size = new Size(411, 823);
            s_store.Folder = Xamarin.Essentials.FileSystem.AppDataDirectory;
            var phone = new Phone();
            phone.Run(() =>
            {
                PopupNavigation.Instance.PopAllAsync(false);
                s_current = phone;
                // A new phone is a new process: no subscriber of the last app's messaging center remains.
                typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                MessagingCenter.Subscribe<Page, AlertArguments>(s_main, Page.AlertSignalName, (_, a) => s_current.OnAlert(a));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(s_main, Page.ActionSheetSignalName, (_, a) => s_current.OnActionSheet(a));

                var builder = new ContainerBuilder();
                ioc ??= new IoC();
                ioc.RegisterCoreDependencies(builder);
                ioc.RegisterViewModelDependencies(builder);
                ioc.Publish(builder);

                var app = phone.App = new global::CyreDor.App();
                app.ModalPushed += (s, e) => phone.Sync();
                app.ModalPopped += (s, e) => phone.Sync();
                phone.Attach(app.MainPage);
                app.MainPage.Layout(FullScreen);
                app.SendStart();
                phone.Sync();
            });
            return phone;
        }

        // Runs the action on the main thread, then waits for the app to settle.
        public void Run(Action onMainThread)
        {
            s_main.Invoke(onMainThread);
            Settle();
        }

        // An async action: once settled, its exception (if any) comes back to the caller.
        public void Run(Func<Task> onMainThread)
        {
            var task = Run<Task>(onMainThread);
            if (task.IsFaulted)
                task.GetAwaiter().GetResult();
        }

        public T Run<T>(Func<T> onMainThread)
        {
            var result = Invoke(onMainThread);
            Settle();
            return result;
        }

        // Waits until nothing has run on the main thread for half a second, with no web request under
        // way, no timer due soon and no animation running (at most 30 s); a crash on the main thread is thrown here.
        public void Settle()
        {
            if (s_main.IsCurrent)
                throw new InvalidOperationException("Settle waits for the main thread: call it from another thread.");
            var deadline = MainThread.Now + 30000;
            while (MainThread.Now < deadline && !(s_main.Idle && Volatile.Read(ref s_requests) == 0
                && MainThread.Now - s_main.LastActivity >= 500 && !s_services.TimerDueWithin(1000) && !(Ticker.Default is PhoneTicker { Running: true })))
                Thread.Sleep(20);
            s_main.ThrowCrash();
        }

        public string Screen() => Invoke(() => Printer.Print(Top()));

        // A rotation: the screen takes the new size and every page is laid out again.
        public void Resize(double width, double height) => Run(() =>
        {
            s_info.Size = new Size(width, height);
            foreach (var page in new[] { App.MainPage }.Concat(App.MainPage.Navigation.ModalStack).Concat(PopupNavigation.Instance.PopupStack).ToList())
                page.Layout(FullScreen);
        });

        // The button the next alert or action sheet gets; otherwise an alert is accepted and an action
        // sheet answered with its first button.
        public void Answer(string button) => _answers.Enqueue(button);

        internal static IEnumerable<Page> Chain(Page page)
        {
            for (; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                yield return page;
        }

        private Page Top() => App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;

        private static T Invoke<T>(Func<T> func)
        {
            var result = default(T);
            s_main.Invoke(() => result = func());
            return result;
        }

        private static void Init()
        {
            if (s_main != null)
                return;
            // HttpClient starts a request on the thread pool: threads blocked waiting on the main thread
            // must not delay it past the settle time.
            ThreadPool.GetMinThreads(out var workers, out var ports);
            ThreadPool.SetMinThreads(Math.Max(workers, 32), ports);
            s_main = new MainThread { Frame = () => s_current?.Sync() };
            Device.PlatformServices = s_services = new PlatformServices(s_main);
            Device.Info = s_info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.RegisterSingleton<IDeserializer>(s_store = new PropertyStore());

            // Web requests under way keep the app from settling.
            ActivitySource.AddActivityListener(new ActivityListener
            {
                ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.PropagationData,
                ActivityStarted = _ =>
                {
                    s_main.LastActivity = MainThread.Now;
                    Interlocked.Increment(ref s_requests);
                },
                ActivityStopped = _ =>
                {
                    s_main.LastActivity = MainThread.Now;
                    Interlocked.Decrement(ref s_requests);
                },
            });
        }

        // What creating renderers does: the elements get a platform; navigation containers are watched.
        private void Attach(Element root)
        {
            if (_attached.TryGetValue(root, out _))
                return;
            root.DescendantAdded += (s, e) => Enable(e.Element);
            foreach (var element in new[] { root }.Concat(root.Descendants()))
                Enable(element);
        }

        private void Enable(Element element)
        {
            if (!_attached.TryAdd(element, null))
                return;
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            if (element is NavigationPage navigation)
            {
                navigation.Pushed += (s, e) => Sync();
                navigation.Popped += (s, e) => Sync();
                navigation.PoppedToRoot += (s, e) => Sync();
            }
            else if (element is TabbedPage tabs)
                tabs.CurrentPageChanged += (s, e) => Sync();
        }

        // Raises Disappearing on what left the screen and Appearing on what came onto it, laying the
        // newly shown pages out at the screen size.
        private void Sync()
        {
            if (App != Application.Current)
                return;
            foreach (var popup in PopupNavigation.Instance.PopupStack)
                Attach(popup);
            var shown = Chain(Top()).ToArray();
            var same = 0;
            while (same < shown.Length && same < _shown.Length && shown[same] == _shown[same])
                same++;
            if (same == shown.Length && same == _shown.Length)
                return;
            var left = same < _shown.Length ? _shown[same] : null;
            _shown = shown;
            left?.SendDisappearing();
            foreach (var page in shown.Skip(same))
            {
                Attach(page);
                page.Layout(FullScreen);
            }
            if (same < shown.Length)
                shown[same].SendAppearing();
        }

        private string Record(string line)
        {
            Console.WriteLine(line);
            _alerts.Enqueue(line);
            return _answers.TryDequeue(out var answer) ? answer : null;
        }

        private void OnAlert(AlertArguments args)
        {
            var answer = Record($"alert: {args.Title} | {args.Message} | {string.Join(", ", new[] { args.Accept, args.Cancel }.Where(b => b != null))}");
            var accepted = answer == null ? args.Accept != null : answer == args.Accept;
            s_main.Post(() => args.SetResult(accepted));
        }

        private void OnActionSheet(ActionSheetArguments args)
        {
            var buttons = new[] { args.Destruction }.Concat(args.Buttons ?? new string[0]).Append(args.Cancel).Where(b => b != null);
            var answer = Record($"sheet: {args.Title} | {string.Join(", ", buttons)}") ?? args.Buttons?.FirstOrDefault() ?? args.Cancel;
            s_main.Post(() => args.SetResult(answer));
        }
    }
}
