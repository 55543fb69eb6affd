/*
 * Builds the Autofac container the app resolves services and view models from. A caller registers
 * types on a ContainerBuilder through RegisterCoreDependencies and RegisterViewModelDependencies,
 * then calls Publish, which builds the container and stores it in the static Container field. Core
 * services are shared single instances, while view models are created anew on each resolve.
 */
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Util;
using CyreDor.Services.Application;
using CyreDor.Services.FileDescriptor;
using CyreDor.Services.GoogleAnalytics;
using CyreDor.Services.Listing;
using CyreDor.Services.Map;
using CyreDor.Services.Messaging;
using CyreDor.Services.Navigation;
using CyreDor.Services.Region;
using CyreDor.Services.RestService;
using CyreDor.Services.StarredListing;
using CyreDor.ViewModels.Base;

namespace CyreDor
{
    public class IoC
    {
        /// <summary>
        /// Null until Publish runs, and replaced by each later Publish call.
        /// </summary>
        public static IContainer Container;

        public void Publish(ContainerBuilder builder)
        {
            // Every registration must be made before this call, because later changes to the
            // builder do not reach the stored container.
            Container = builder.Build();
        }

        /// <summary>
        /// Virtual, so a subclass can add or change registrations. Each service is a singleton, so
        /// any state it holds lasts as long as the container and is shared by all consumers.
        /// </summary>
        public virtual void RegisterCoreDependencies(ContainerBuilder builder)
        {
            builder.RegisterType<RestService>().As<IRestService>().SingleInstance();
            builder.RegisterType<MapService>().As<IMapService>().SingleInstance();
            builder.RegisterType<FastMapService>().As<IFastMapService>().SingleInstance();
            builder.RegisterType<RegionService>().As<IRegionService>().SingleInstance();
            builder.RegisterType<ListingService>().As<IListingService>().SingleInstance();
            builder.RegisterType<FreeTextService>().As<IFreeTextService>().SingleInstance();
            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
            builder.RegisterType<StarredListingService>().As<IStarredListingService>().SingleInstance();
            builder.RegisterType<StarredListingMigrator>().As<IStarredListingMigrator>().SingleInstance();
            builder.RegisterType<GeolocationService>().As<IGeolocationService>().SingleInstance();
            builder.RegisterType<MessagingService>().As<IMessagingService>().SingleInstance();
            builder.RegisterType<ApplicationService>().As<IApplicationService>().SingleInstance();
            builder.RegisterType<SfMapsService>().As<ISfMapsService>().SingleInstance();
            builder.RegisterType<DfpService>().As<IDfpService>().SingleInstance();
            builder.RegisterType<GoogleAnalyticsService>().As<IGoogleAnalyticsService>().SingleInstance();
            builder.RegisterType<FileDescriptorService>().As<IFileDescriptor>().SingleInstance();
        }

        public void RegisterViewModelDependencies(ContainerBuilder builder)
        {
            // Finds every type in the assembly holding ViewModelBase that derives from it, but not
            // the base itself. GetLoadableTypes skips types that fail to load instead of throwing.
            var viewModels = typeof(ViewModelBase).GetTypeInfo().Assembly.GetLoadableTypes()
                .Where(x => x.IsAssignableTo<ViewModelBase>() && x != typeof(ViewModelBase));

            foreach (var model in viewModels)
            {
                // Registered as its concrete type with Autofac's default lifetime, so each resolve
                // gives a new instance.
                builder.RegisterType(model).AsSelf();
            }
        }
    }
}
