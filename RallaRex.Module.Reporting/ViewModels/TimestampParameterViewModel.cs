/*
 * Parameter panel for reports that need a time range. On each change of either time, it publishes
 * a pair: a flag that is true when start is before end, and a dictionary holding both values under
 * "StartTimestamp" and "EndTimestamp". Both defaults are one day either side of construction time.
 */
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class TimestampParameterViewModel : BaseDynamicParameterViewModel
    {
        public TimestampParameterViewModel(ILogger logger, IDesktopAlertService alertService)
            : base(logger, alertService)
        {
            // The pair is emitted at once with the defaults, and again on every change. The
            // dictionary is sent even when the range is invalid. Example: start 09:00, end 08:00
            // gives (false, {09:00, 08:00}), so consumers must check the flag.
            CanExecuteObservable = this.WhenAnyValue(x => x.StartDateTime, x => x.EndDateTime, (sdt, edt) => new Tuple<bool, IDictionary<string, object>>(sdt < edt, new Dictionary<string, object> {{"StartTimestamp", sdt}, {"EndTimestamp", edt}}));
        }

        public override IObservable<Tuple<bool, IDictionary<string, object>>> CanExecuteObservable { get; }

        #region Timestamp Properties

        private DateTime _startDateTime = DateTime.Now.AddDays(-1);

        public DateTime StartDateTime
        {
            get => _startDateTime;
            set => this.RaiseAndSetIfChanged(ref _startDateTime, value);
        }

        private DateTime _endDateTime = DateTime.Now.AddDays(1);

        public DateTime EndDateTime
        {
            get => _endDateTime;
            set => this.RaiseAndSetIfChanged(ref _endDateTime, value);
        }

        #endregion

    }
}
