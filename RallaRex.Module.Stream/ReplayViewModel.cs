/*
 * Presents one Replay as a reactive view model whose operation and area names are fixed at
 * construction and whose other fields can be refreshed in place. The constructor sets the two
 * names and then runs Initialize. AreaViewModel's pipeline also calls Initialize on every update,
 * so the same instance is reused. Each mutable property uses RaiseAndSetIfChanged, so a refresh
 * notifies only for fields whose values differ.
 */
using DynamicData;
using ReactiveUI;
using System;

namespace RallaRex.Module.Stream
{
    public class ReplayViewModel : ReactiveObject
    {
        private int _cycleId;
        private string _serialNumber;
        private string _partTypeDesc;
        private DateTime _stateTimestamp;
        private string _mode;
        private bool _partPresent;
        private double _cycleTime;
        private bool _inCycle;
        private bool _faulted;
        private string _faultDesc;
        private bool _blocked;
        private bool _starved;
        private bool _overCycle;
        private int _buffer;

        public ReplayViewModel(Replay replay)
        {
            // OperationName and AreaName are get-only and Initialize does not touch them, so they
            // keep the first replay's values for the item's lifetime.
            OperationName = replay.OperationName;
            AreaName = replay.AreaName;
            Initialize(replay);
        }

        public string OperationName { get; }
        public string AreaName { get; }

        public int CycleId
        {
            get => _cycleId;
            set => this.RaiseAndSetIfChanged(ref _cycleId, value);
        }

        public string SerialNumber
        {
            get => _serialNumber; 
            set => this.RaiseAndSetIfChanged(ref _serialNumber, value);
        }

        public string PartTypeDesc
        {
            get => _partTypeDesc; 
            set => this.RaiseAndSetIfChanged(ref _partTypeDesc, value);
        }

        public DateTime StateTimestamp
        {
            get => _stateTimestamp; 
            set => this.RaiseAndSetIfChanged(ref _stateTimestamp, value);
        }

        public string Mode
        {
            get => _mode; 
            set => this.RaiseAndSetIfChanged(ref _mode, value);
        }

        public bool PartPresent
        {
            get => _partPresent;
            set => this.RaiseAndSetIfChanged(ref _partPresent, value);
        }
        public double CycleTime
        {
            get => _cycleTime; 
            set => this.RaiseAndSetIfChanged(ref _cycleTime, value);
        }

        public bool InCycle
        {
            get => _inCycle;
            set => this.RaiseAndSetIfChanged(ref _inCycle, value);
        }

        public bool Faulted
        {
            get => _faulted; 
            set => this.RaiseAndSetIfChanged(ref _faulted, value);
        }

        public string FaultDesc
        {
            get => _faultDesc; 
            set => this.RaiseAndSetIfChanged(ref _faultDesc, value);
        }

        public bool Blocked
        {
            get => _blocked; 
            set => this.RaiseAndSetIfChanged(ref _blocked, value);
        }

        public bool Starved
        {
            get => _starved; 
            set => this.RaiseAndSetIfChanged(ref _starved, value);
        }

        /// <summary>
        /// Holds the value copied from Replay.OverCycle at the last Initialize. It is not
        /// recomputed from CycleTime here and can be set on its own.
        /// </summary>
        public bool OverCycle
        {
            get => _overCycle; 
            set => this.RaiseAndSetIfChanged(ref _overCycle, value);
        }

        public int Buffer
        {
            get => _buffer; 
            set => this.RaiseAndSetIfChanged(ref _buffer, value);
        }

        /// <summary>
        /// Copies every mutable field from the replay. ExpectedCycleTime has no counterpart here,
        /// only the OverCycle result derived from it.
        /// </summary>
        public void Initialize(Replay replay)
        {
            // DelayChangeNotifications holds property change notifications until the block ends,
            // so bindings see the whole update as one batch rather than field by field.
            using (DelayChangeNotifications())
            {
                CycleId = replay.CycleId;
                // A null, empty or whitespace serial number, such as "  ", is shown as
                // Constants.EmptySerialNumber.
                SerialNumber =
                    String.IsNullOrWhiteSpace(replay.SerialNumber) ?
                        Constants.EmptySerialNumber :
                        replay.SerialNumber;
                PartTypeDesc = replay.PartTypeDesc;
                StateTimestamp = replay.StateTimestamp;
                Mode = replay.Mode;
                PartPresent = replay.PartPresent;
                CycleTime = replay.CycleTime;
                InCycle = replay.InCycle;
                Faulted = replay.Faulted;
                FaultDesc = replay.FaultDesc;
                Blocked = replay.Blocked;
                Starved = replay.Starved;
                OverCycle = replay.OverCycle;
                Buffer = replay.Buffer;
            }
        }
    }
}
