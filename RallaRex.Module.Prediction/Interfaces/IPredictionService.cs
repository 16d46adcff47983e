/*
 * Describes a service that loads an area's rows for a time range into train and test data views,
 * and scores single objects or sequences with a fitted model to produce actual-versus-predicted
 * pairs.
 */
using Microsoft.ML;
using RallaRex.Module.Prediction.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RallaRex.Module.Prediction.Interfaces
{
  public interface IPredictionService
  {
    Type ModelType { get; }

    Task<TrainTestModel> CreateDataView(short areaId, DateTime startTimestamp, DateTime endTimestamp, short rowCount, double trainTestSplit);
    PredictionModel Predict(ITransformer model, string predict, object obj);
    IEnumerable<PredictionModel> Predict(ITransformer model, string predict, System.Collections.IEnumerable results);
  }
}
