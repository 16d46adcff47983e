/*
 * Fetches rows of the generated type TRow from the data access layer and loads them into an ML.NET
 * data view. It splits that view into training and test sets and returns both sets, the full rows
 * and the test rows together in one TrainTestModel. Predict runs a trained transformer over a
 * batch of rows and pairs each row's "Score" output with the value of the named property. Every
 * ML.NET operation goes through the one MLContext given to the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.ML;
using Microsoft.ML.Data;
using RallaRex.Database.Interfaces;
using RallaRex.Module.Prediction.Interfaces;
using RallaRex.Module.Prediction.Models;

namespace RallaRex.Module.Prediction
{
  /// <summary>
  /// Loads the rows of one generated row type, splits them for training and testing, and predicts
  /// with a trained model.
  /// </summary>
  public class PredictionService<TRow> : IPredictionService where TRow : class, new()
  {
    private readonly IPredictiveCorrelationDataAccess _dataAccess;
    private readonly MLContext _context;

    public PredictionService(IPredictiveCorrelationDataAccess dataAccess, MLContext context)
    {
      _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));
      _context = context ?? throw new ArgumentNullException(nameof(context));
    }

    /// <summary>
    /// Gives callers that hold only IPredictionService access to the concrete row type.
    /// </summary>
    public Type ModelType => typeof(TRow);

    public async Task<TrainTestModel> CreateDataView(short areaId, DateTime startTimestamp, DateTime endTimestamp, short rowCount, double trainTestSplit)
    {
      var rows = await _dataAccess.GetAsync<TRow>(areaId, startTimestamp, endTimestamp, rowCount);
      // ToList materializes the query once, because Split needs an indexable list and stores these
      // same rows in the result.
      return Split(rows.ToList(), trainTestSplit);
    }

    /// <summary>
    /// testFraction is the share of the rows kept for testing.
    /// </summary>
    public TrainTestModel Split(IReadOnlyList<TRow> rows, double testFraction)
    {
      var dataView = _context.Data.LoadFromEnumerable(rows);
      // testFraction 0.2, for example, keeps about a fifth of the rows for testing and trains on
      // the rest.
      var split = _context.Data.TrainTestSplit(dataView, testFraction: testFraction);
      // reuseRowObject false gives each test row its own object; with true, every element of the
      // list would be one instance overwritten row after row.
      var testRows = _context.Data.CreateEnumerable<TRow>(split.TestSet, reuseRowObject: false).ToList();
      return new TrainTestModel(rows, testRows, dataView, split.TrainSet, split.TestSet);
    }

    public PredictionModel Predict(ITransformer model, string predict, object obj)
    {
      // Single throws unless the one-row batch yields exactly one prediction.
      return Predict(model, predict, new[] { obj }).Single();
    }

    public IEnumerable<PredictionModel> Predict(ITransformer model, string predict, IEnumerable results)
    {
      var rows = results.Cast<TRow>().ToList();
      // The named property must be public on TRow and hold a float, because its boxed value is
      // unboxed with a cast to float below.
      var property = typeof(TRow).GetProperty(predict);
      var scores = model.Transform(_context.Data.LoadFromEnumerable(rows)).GetColumn<float>("Score");
      // Zip pairs rows and scores by position, and ToList runs the transform inside this call
      // rather than when the result is first enumerated.
      return rows.Zip(scores, (row, score) => new PredictionModel
      {
        Original = (float)property.GetValue(row),
        Predicted = score
      }).ToList();
    }
  }
}
