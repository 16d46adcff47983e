/*
 * Contract for saving scanner settings and observing settings entities as a stream.
 */
using System;
using RallaRex.View.Interfaces.Models;

namespace RallaRex.View.Interfaces
{
  public interface IScannerCacheService
  {
    IObservable<ScannerEntity> SettingsObservable { get; }

    void Save(ScannerEntity entity);
  }
}
