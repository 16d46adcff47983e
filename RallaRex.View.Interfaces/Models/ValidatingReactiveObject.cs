/*
 * Base for reactive view models that validate themselves through data annotations and report the
 * results via INotifyDataErrorInfo. An ErrorsContainer keeps the messages for each property and
 * calls back into ErrorsChanged plus a HasErrors notification when it updates them. Two
 * subscriptions on the Changed stream drive a sticky IsDirty flag and revalidate each edited
 * property, while ValidateProperties checks every public property at once. The subscriptions are
 * collected in CompositeDisposable, which derived classes can also add to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reflection;
using Prism.Mvvm;
using ReactiveUI;

namespace RallaRex.View.Interfaces.Models
{
  public abstract class ValidatingReactiveObject : ReactiveObject, INotifyDataErrorInfo
  {
    #region Constructors

    protected ValidatingReactiveObject()
    {
      // The container calls RaiseErrorsChanged with the property name each time it updates that
      // property's errors.
      _errorsContainer = new ErrorsContainer<string>(RaiseErrorsChanged);

      // Any property change other than IsDirty itself and the computed HasErrors marks the object
      // dirty; excluding IsDirty stops its own notification from feeding back. IsDirty never
      // returns to false once set.
      Changed
        .Where(x => x.PropertyName != "IsDirty" && x.PropertyName != nameof(HasErrors))
        .Select(x => true)
        .ToProperty(this, model => model.IsDirty, out _isDirtyPropertyHelper)
        .DisposeWith(CompositeDisposable);

      // An edited property is validated again, so fixing a value clears its errors.
      Changed
        .Select(x => x.PropertyName)
        .Where(name => !string.IsNullOrEmpty(name) && name != nameof(IsDirty) && name != nameof(HasErrors))
        .Subscribe(name => ValidateProperty(name))
        .DisposeWith(CompositeDisposable);
    }

    #endregion

    #region Events

    /// <summary>
    /// The empty handler means the event can be raised even when nothing has subscribed.
    /// </summary>
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged = (c, e) => { };

    #endregion

    #region Properties

    [Browsable(false)]
    public bool IsDirty => _isDirtyPropertyHelper?.Value ?? false;

    #endregion

    #region Interface INotifyDataErrorInfo

    [Browsable(false)]
    public IEnumerable GetErrors(string propertyName)
    {
      return _errorsContainer.GetErrors(propertyName);
    }

    [Browsable(false)]
    public bool HasErrors => _errorsContainer.HasErrors;

    #endregion

    #region Methods

    private void RaiseErrorsChanged(string propertyName)
    {
      OnErrorsChanged(new DataErrorsChangedEventArgs(propertyName));
    }

    private void OnErrorsChanged(DataErrorsChangedEventArgs e)
    {
      ErrorsChanged?.Invoke(this, e);
      // This notification also flows through Changed, but the constructor filters drop HasErrors,
      // so error updates neither mark the object dirty nor trigger revalidation.
      this.RaisePropertyChanged(nameof(HasErrors));
    }

    /// <summary>
    /// Validates every public property, with or without attributes, replacing each one's errors; it
    /// returns true when any error remains, so true means invalid.
    /// </summary>
    public bool ValidateProperties()
    {
      foreach (var propertyInfo in GetType().GetProperties())
      {
        _errorsContainer.ClearErrors(propertyInfo.Name);
        var validationResults = TryValidateProperty(propertyInfo);
        _errorsContainer.SetErrors(propertyInfo.Name, validationResults);
      }

      return _errorsContainer.HasErrors;
    }

    /// <summary>
    /// Returns the overall error state, not just this property's; unknown property names and
    /// properties without validation attributes leave errors untouched.
    /// </summary>
    private bool ValidateProperty(string propertyName)
    {
      if (string.IsNullOrEmpty(propertyName))
      {
        throw new ArgumentNullException(nameof(propertyName));
      }

      var propertyInfo = GetType().GetProperty(propertyName);
      if (propertyInfo == null || !propertyInfo.GetCustomAttributes<ValidationAttribute>(true).Any())
      {
        return _errorsContainer.HasErrors;
      }

      _errorsContainer.ClearErrors(propertyName);

      var validationResults = TryValidateProperty(propertyInfo);
      _errorsContainer.SetErrors(propertyInfo.Name, validationResults);

      return _errorsContainer.HasErrors;
    }

    /// <summary>
    /// Runs the property's data-annotation attributes against its current value and returns only
    /// the messages, so an empty sequence means valid; for example, a [Required] string set to null
    /// yields one message.
    /// </summary>
    private IEnumerable<string> TryValidateProperty(PropertyInfo propertyInfo)
    {
      var results = new System.Collections.Generic.List<ValidationResult>();
      var context = new ValidationContext(this) { MemberName = propertyInfo.Name };
      Validator.TryValidateProperty(propertyInfo.GetValue(this), context, results);

      return results.Select(c => c.ErrorMessage);
    }

    #endregion

    #region Fields

    protected readonly CompositeDisposable CompositeDisposable = new CompositeDisposable();

    private readonly ErrorsContainer<string> _errorsContainer;
    private readonly ObservableAsPropertyHelper<bool> _isDirtyPropertyHelper;

    #endregion
  }
}
