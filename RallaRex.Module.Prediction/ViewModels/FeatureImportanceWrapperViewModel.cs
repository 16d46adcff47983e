/*
 * Holds a feature name and a mean value. Both are set once in the constructor and are never
 * changed afterwards.
 */
using ReactiveUI;

namespace RallaRex.Module.Prediction.ViewModels
{
    public class FeatureImportanceWrapperViewModel : ReactiveObject
    {
        public FeatureImportanceWrapperViewModel(string featureName, double mean)
        {
            FeatureName = featureName;
            Mean = mean;
        }

        public string FeatureName { get; }

        public double Mean { get; }
    }
}
