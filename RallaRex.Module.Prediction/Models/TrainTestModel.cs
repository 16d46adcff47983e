/*
 * Bundles one dataset in two forms: the raw rows, both all of them and the test subset, and ML.NET
 * views of the full data and of its train and test portions. The constructor stores each one as
 * given.
 */
using Microsoft.ML;
using System.Collections;

namespace RallaRex.Module.Prediction.Models
{
  public class TrainTestModel
  {
    public IEnumerable AllData { get; }
    public IEnumerable TestData { get; }
    public IDataView DataView { get; }
    public IDataView TrainDataView { get; }
    public IDataView TestDataView { get; }

    public TrainTestModel(IEnumerable allData, IEnumerable testData, IDataView dataView, IDataView trainDataView, IDataView testDataView)
    {
      AllData = allData;
      TestData = testData;
      DataView = dataView;
      TrainDataView = trainDataView;
      TestDataView = testDataView;
    }
  }
}
