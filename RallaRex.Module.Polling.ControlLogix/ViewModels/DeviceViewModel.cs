/*
 * Edits a ControlLogix device's connection, batching, timeout and load-balancing settings as a
 * view model that wraps a DeviceEntity. The constructor copies each entity value into a property
 * that raises change notifications. InitializeModel copies the same properties back into a new
 * DeviceEntity, so a field added in one place must also be added in the other. Saving goes through
 * the child view models in Children and saves each one with this device's AreaId, one after
 * another.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Infrastructure;
using RallaRex.Module.Polling.ControlLogix.UserControl;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class DeviceViewModel : BaseParentViewModel<DeviceEntity>
    {
        /// <summary>
        /// Backing fields for the properties below. Each is written only through
        /// RaiseAndSetIfChanged, so bound views are told about every real change.
        /// </summary>
        private bool _pushTransaction;
        private short _areaId;
        private string _program;
        private string _ipAddress;
        private byte _slotNumber;
        private Model _model;
        private byte _readBatchSize;
        private byte _writeBatchSize;
        private int _timeoutConnect;
        private int _timeoutTransaction;
        private int _timeoutCache;
        private bool _globalTriggerTag;
        private string _triggerBaseTag;
        private string _loadBalanceTag;
        private TagType _loadBalanceTagType;
        /// <summary>
        /// Assigns through the property setters rather than the fields, so each starting value goes
        /// through RaiseAndSetIfChanged like a later edit would.
        /// </summary>
        public DeviceViewModel(
            Serilog.ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            DeviceEntity entity,
            bool generateNewIdentifier) : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
            this.PushTransaction = entity.PushTransaction;
            this.AreaId = entity.AreaId;
            this.Program = entity.Program;
            this.IpAddress = entity.IpAddress;
            this.SlotNumber = entity.SlotNumber;
            this.Model = entity.Model;
            this.ReadBatchSize = entity.ReadBatchSize;
            this.WriteBatchSize = entity.WriteBatchSize;
            this.TimeoutConnect = entity.TimeoutConnect;
            this.TimeoutTransaction = entity.TimeoutTransaction;
            this.TimeoutCache = entity.TimeoutCache;
            this.GlobalTriggerTag = entity.GlobalTriggerTag;
            this.TriggerBaseTag = entity.TriggerBaseTag;
            this.LoadBalanceTag = entity.LoadBalanceTag;
            this.LoadBalanceTagType = entity.LoadBalanceTagType;
        }

        [Display(Name = "Push Transaction", GroupName = "Configuration")]
        public bool PushTransaction
        {
            get => this._pushTransaction;
            set => this.RaiseAndSetIfChanged(ref this._pushTransaction, value);
        }
        /// <summary>
        /// The Editor attribute makes the property grid edit this value with AreaEditor, bound
        /// through its SelectedValue. AreaId is also the area handed to every child when the device
        /// is saved.
        /// </summary>
        [Display(Name = "Area", GroupName = "Configuration")]
        [Editor(typeof(AreaEditor), nameof(AreaEditor.SelectedValue))]
        public short AreaId
        {
            get => this._areaId;
            set => this.RaiseAndSetIfChanged(ref this._areaId, value);
        }
        [Display(Name = "Logix Program", GroupName = "Configuration")]
        public string Program
        {
            get => this._program;
            set => this.RaiseAndSetIfChanged(ref this._program, value);
        }
        [Display(Name = "IP Address", GroupName = "Configuration")]
        public string IpAddress
        {
            get => this._ipAddress;
            set => this.RaiseAndSetIfChanged(ref this._ipAddress, value);
        }
        /// <summary>
        /// Stored as a byte, so only slot numbers from 0 to 255 fit.
        /// </summary>
        [Display(Name = "Slot Number", GroupName = "Configuration")]
        public byte SlotNumber
        {
            get => this._slotNumber;
            set => this.RaiseAndSetIfChanged(ref this._slotNumber, value);
        }
        [Display(Name = "Model", GroupName = "Configuration")]
        public Model Model
        {
            get => this._model;
            set => this.RaiseAndSetIfChanged(ref this._model, value);
        }
        /// <summary>
        /// Both batch sizes are bytes, so each is limited to 0 through 255.
        /// </summary>
        [Display(Name = "Read Batch Size", GroupName = "Configuration")]
        public byte ReadBatchSize
        {
            get => this._readBatchSize;
            set => this.RaiseAndSetIfChanged(ref this._readBatchSize, value);
        }
        [Display(Name = "Write Batch Size", GroupName = "Configuration")]
        public byte WriteBatchSize
        {
            get => this._writeBatchSize;
            set => this.RaiseAndSetIfChanged(ref this._writeBatchSize, value);
        }
        /// <summary>
        /// GroupName puts the settings above and below in one Configuration group. Users see the
        /// Display Name, not the property name.
        /// </summary>
        [Display(Name = "Connection Timeout", GroupName = "Configuration")]
        public int TimeoutConnect
        {
            get => this._timeoutConnect;
            set => this.RaiseAndSetIfChanged(ref this._timeoutConnect, value);
        }
        [Display(Name = "Transaction Timeout", GroupName = "Configuration")]
        public int TimeoutTransaction
        {
            get => this._timeoutTransaction;
            set => this.RaiseAndSetIfChanged(ref this._timeoutTransaction, value);
        }
        /// <summary>
        /// Only this timeout states a unit in its Description, which shows milliseconds.
        /// </summary>
        [Display(Name = "Cache Timeout", GroupName = "Configuration", Description = "Cache Timeout in Milliseconds (ms)")]
        public int TimeoutCache
        {
            get => this._timeoutCache;
            set => this.RaiseAndSetIfChanged(ref this._timeoutCache, value);
        }
        /// <summary>
        /// The label says "Global Load Balance Tag" while the property is named GlobalTriggerTag.
        /// Search by the label when starting from the UI.
        /// </summary>
        [Display(Name = "Global Load Balance Tag", GroupName = "Load Balancing")]
        public bool GlobalTriggerTag
        {
            get => this._globalTriggerTag;
            set => this.RaiseAndSetIfChanged(ref this._globalTriggerTag, value);
        }
        [Display(Name = "Load Balance Base Tag", GroupName = "Load Balancing")]
        public string TriggerBaseTag
        {
            get => this._triggerBaseTag;
            set => this.RaiseAndSetIfChanged(ref this._triggerBaseTag, value);
        }
        [Display(Name = "Load Balance Tag", GroupName = "Load Balancing")]
        public string LoadBalanceTag
        {
            get => this._loadBalanceTag;
            set => this.RaiseAndSetIfChanged(ref this._loadBalanceTag, value);
        }
        [Display(Name = "Load Balance Tag Type", GroupName = "Load Balancing")]
        public TagType LoadBalanceTagType
        {
            get => this._loadBalanceTagType;
            set => this.RaiseAndSetIfChanged(ref this._loadBalanceTagType, value);
        }

        /// <summary>
        /// The areaId argument is ignored and this.AreaId is passed instead, so every child saves
        /// under the device's area. Each child is awaited before the next starts, so an exception
        /// from one Save stops the loop and later children stay unsaved. With no children, this
        /// method writes nothing itself.
        /// </summary>
        protected override async Task Saving(short? areaId = null)
        {
            // Flatten is given each node's Children as its selector, so the loop reaches nested
            // children, not only the direct ones.
            foreach (var child in this.Children.Flatten(x => x.Children))
            {
                await child.Save(this.AreaId);
            }
        }

        /// <summary>
        /// Builds a new entity from the current, possibly edited, property values. The entity
        /// passed to the constructor is not touched.
        /// </summary>
        protected override DeviceEntity InitializeModel()
            => new DeviceEntity
            {
                PushTransaction = this.PushTransaction,
                AreaId = this.AreaId,
                Program = this.Program,
                IpAddress = this.IpAddress,
                SlotNumber = this.SlotNumber,
                Model = this.Model,
                ReadBatchSize = this.ReadBatchSize,
                WriteBatchSize = this.WriteBatchSize,
                TimeoutConnect = this.TimeoutConnect,
                TimeoutTransaction = this.TimeoutTransaction,
                TimeoutCache = this.TimeoutCache,
                GlobalTriggerTag = this.GlobalTriggerTag,
                TriggerBaseTag = this.TriggerBaseTag,
                LoadBalanceTag = this.LoadBalanceTag,
                LoadBalanceTagType = this.LoadBalanceTagType
            };
    }
}
