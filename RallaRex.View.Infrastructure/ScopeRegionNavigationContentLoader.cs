using System;
using System.Windows;
using Prism.Ioc;
using Prism.Regions;
using RallaRex.View.Interfaces;

namespace RallaRex.View.Infrastructure
{
    /// <summary>
    /// Navigation content loader that gives a new view whose data context asks for it a scoped
    /// region manager of its own, so the inner regions of two open screens stay apart.
    /// </summary>
    public class ScopeRegionNavigationContentLoader : RegionNavigationContentLoader
    {
        private readonly IContainerExtension _container;

        public ScopeRegionNavigationContentLoader(IContainerExtension container)
            : base(container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        protected override object CreateNewRegionItem(string candidateTargetContract)
        {
            object view = base.CreateNewRegionItem(candidateTargetContract);

            if (view is FrameworkElement element && element.DataContext is ICreateScopedRegionManager { CreateScopedRegionManager: true })
            {
                RegionManager.SetRegionManager(element, _container.Resolve<IRegionManager>().CreateRegionManager());
            }

            return view;
        }
    }
}
