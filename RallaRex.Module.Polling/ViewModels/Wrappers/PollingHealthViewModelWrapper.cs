/*
 * Wraps a PollingHealth record for display. It copies its fields into bindable properties and
 * derives a success rate that recomputes whenever Transactions or Errors change. GetModel builds a
 * new record from the current values.
 */
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using RallaRex.Interfaces.Models;
using RallaRex.View.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Polling.ViewModels.Wrappers
{
    public partial class PollingHealthViewModelWrapper : ReactiveObject, IModelWrapper<PollingHealth>
    {
        private readonly ObservableAsPropertyHelper<double> _successRatePropertyHelper;
        private long _transactions;
        private long _errors;

        public PollingHealthViewModelWrapper(PollingHealth pollingHealth)
        {
            IpAddress = pollingHealth.IpAddress;
            Transactions = pollingHealth.Transactions;
            Errors = pollingHealth.Errors;

            // Computes 1 - Errors / Transactions in floating point, so 200 transactions with 10
            // errors gives 0.95. Zero transactions yields NaN or negative infinity instead of an
            // exception. With deferSubscription, the calculation is only subscribed when
            // SuccessRate is first read.
            this.WhenAnyValue(x => x.Transactions, x => x.Errors, (t, e) => 1d - 1d * e / t)
                .ToProperty(this, wrapper => wrapper.SuccessRate, out _successRatePropertyHelper, deferSubscription: true);
        }

        [Display(Name = "IP Address")]
        public string IpAddress { get; }

        [Display(Name = "Transactions")]
        public long Transactions
        {
            get => _transactions;
            set => this.RaiseAndSetIfChanged(ref _transactions, value);
        }

        [Display(Name = "Errors")]
        public long Errors
        {
            get => _errors;
            set => this.RaiseAndSetIfChanged(ref _errors, value);
        }

        [Display(Name = "Success Rate")]
        public double SuccessRate => _successRatePropertyHelper.Value;

        public PollingHealth GetModel() => new PollingHealth(IpAddress, Transactions, Errors);
    }
}
