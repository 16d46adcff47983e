// Stands in for Prism.Wpf: navigation inside a region (loader and service).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Prism.Ioc;
using Prism.Mvvm;

namespace Prism.Regions
{
    /// <summary>
    /// Finds the view to navigate to: an existing view of the contract that accepts the navigation,
    /// otherwise a new one resolved as <c>object</c> under the contract name and added to the region.
    /// </summary>
    public class RegionNavigationContentLoader : IRegionNavigationContentLoader
    {
        private readonly IContainerExtension _container;

        public RegionNavigationContentLoader(IContainerExtension container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public virtual object LoadContent(IRegion region, NavigationContext navigationContext)
        {
            if (region == null) throw new ArgumentNullException(nameof(region));
            if (navigationContext == null) throw new ArgumentNullException(nameof(navigationContext));

            string contract = GetContractFromNavigationContext(navigationContext);

            var existing = GetCandidatesFromRegion(region, contract)
                .FirstOrDefault(view => IsNavigationTarget(view, navigationContext));
            if (existing != null)
            {
                return existing;
            }

            object created = CreateNewRegionItem(contract);
            region.Add(created);
            return created;
        }

        protected virtual object CreateNewRegionItem(string candidateTargetContract)
        {
            object view = _container.Resolve(typeof(object), candidateTargetContract);
            ViewModelLocator.WireIfNeeded(view);
            return view;
        }

        private static string GetContractFromNavigationContext(NavigationContext navigationContext)
        {
            string text = navigationContext.Uri.OriginalString;
            int query = text.IndexOf('?');
            return query >= 0 ? text.Substring(0, query) : text;
        }

        private static IEnumerable<object> GetCandidatesFromRegion(IRegion region, string candidateNavigationContract)
        {
            return region.Views.Where(v => v.GetType().FullName == candidateNavigationContract
                                           || v.GetType().Name == candidateNavigationContract).ToList();
        }

        private static bool IsNavigationTarget(object view, NavigationContext navigationContext)
        {
            if (view is INavigationAware viewAware) return viewAware.IsNavigationTarget(navigationContext);
            // In Prism a candidate is a target only if both the view and its DataContext accept;
            // this stub asks the DataContext only when the view itself is not INavigationAware.
            if (view is FrameworkElement element && element.DataContext is INavigationAware modelAware)
                return modelAware.IsNavigationTarget(navigationContext);
            return true;
        }
    }

    /// <summary>
    /// Navigates one region: OnNavigatedFrom on the active views, load the target, activate it,
    /// OnNavigatedTo on the view and its DataContext, then the callback. Failures reach the
    /// callback as <see cref="NavigationResult.Error"/>.
    /// </summary>
    public class RegionNavigationService : IRegionNavigationService
    {
        private readonly IRegionNavigationContentLoader _contentLoader;

        public RegionNavigationService(IRegionNavigationContentLoader contentLoader)
        {
            _contentLoader = contentLoader ?? throw new ArgumentNullException(nameof(contentLoader));
        }

        public IRegion Region { get; set; }

        /// <summary>
        /// Prism's navigation service also asks IConfirmNavigationRequest before leaving a view,
        /// keeps a journal and raises Navigating, Navigated and NavigationFailed; this stub does
        /// none of these, and a null callback is allowed here, where Prism throws.
        /// </summary>
        public void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            var context = new NavigationContext(this, target, navigationParameters);
            NavigationResult result;
            try
            {
                if (target == null) throw new ArgumentNullException(nameof(target));

                foreach (object active in Region.ActiveViews.ToList())
                {
                    Notify(active, aware => aware.OnNavigatedFrom(context));
                }

                object view = _contentLoader.LoadContent(Region, context);
                ViewModelLocator.WireIfNeeded(view);
                Region.Activate(view);
                Notify(view, aware => aware.OnNavigatedTo(context));
                result = new NavigationResult(null);
            }
            catch (Exception e)
            {
                result = new NavigationResult(e);
            }

            navigationCallback?.Invoke(result);
        }

        private static void Notify(object view, Action<INavigationAware> action)
        {
            if (view is INavigationAware viewAware) action(viewAware);
            if (view is FrameworkElement element && element.DataContext is INavigationAware modelAware && !ReferenceEquals(modelAware, view))
                action(modelAware);
        }
    }
}
