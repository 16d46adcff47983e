using Microsoft.ML;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using RallaRex.Module.Prediction.Interfaces;
using RallaRex.Module.Prediction.Trainers;
using RallaRex.Module.Prediction.ViewModels;
using RallaRex.Module.Prediction.Views;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using Unity;
using Unity.Lifetime;

namespace RallaRex.Module.Prediction
{
  /// <summary>
  /// The data accesses of the prediction screen are registered by the module named
  /// "ConnectionModule".
  /// </summary>
  [ModuleDependency("ConnectionModule")]
  public class PredictionModule : IModule
  {
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
      RegisterTrainers(containerRegistry.GetContainer());
      containerRegistry.RegisterForNavigation<PredictionView>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
      containerProvider.Resolve<IMenuService>().AddMenuScreen<PredictionViewModel>("Reports.Prediction", "6");
    }

    /// <summary>
    /// One shared MLContext, and every trainer under its own name so that
    /// IEnumerable&lt;IModelTrainer&gt; yields all of them.
    /// </summary>
    public static void RegisterTrainers(IUnityContainer container)
    {
      container.RegisterInstance(new MLContext(seed: 0));
      foreach (var trainer in new[]
      {
        typeof(FastForestModelTrainer), typeof(FastTreeModelTrainer), typeof(FastTreeTweedieModelTrainer),
        typeof(GeneralizedAdditiveModelsModelTrainer), typeof(OnlineGradientDescentModelTrainer),
        typeof(PoissonRegressionModelTrainer), typeof(StochasticDualCoordinateAscentModelTrainer)
      })
      {
        container.RegisterType(typeof(IModelTrainer), trainer, trainer.FullName, new ContainerControlledLifetimeManager());
      }
    }
  }
}
