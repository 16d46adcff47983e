/*
 * Contract for copying, pasting and deleting objects of one element type, with an observable of
 * deleted objects.
 */
using System;

namespace RallaRex.View.Interfaces
{
  public interface ICopyPasteService
  {
    Type ElementType { get; }

    void Copy(object obj);
    object Paste();
    void Delete(object obj);
    IObservable<object> DeleteObservable { get; }
  }
}
