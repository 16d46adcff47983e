/*
 * Edits the settings of an ExecuteSqlCommandEntity inside a parent view model: connection details
 * for a remote server plus two settings labelled as conditions for executing the workflow. The
 * constructor copies all six entity values into notifying properties, the property grid labels and
 * groups them through their Display attributes, and InitializeModel turns the current values back
 * into a new entity. The factories list goes to the base constructor unchanged.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using ReactiveUI;
using Serilog;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class ExecuteSqlCommandViewModel : BaseParentViewModel<ExecuteSqlCommandEntity>
    {
        #region Fields

        private string _server;
        private string _database;
        private string _userName;
        private string _password;
        private RallaRex.Polling.Interfaces.OverallStatusEnum _executeOnOverallStatus;
        private bool _executeOnNokToBuild;

        #endregion

        #region Ctors

        public ExecuteSqlCommandViewModel(ILogger logger,
            RallaRex.View.Interfaces.ICopyPasteService copyPasteService,
            RallaRex.Polling.Interfaces.IPollingViewService workflowService,
            IReadOnlyList<RallaRex.Polling.Interfaces.IViewWrappingFactory> factories,
            ExecuteSqlCommandEntity entity,
            bool generateNewIdentifier) :
            base(copyPasteService,
                workflowService,
                factories,
                entity,
                generateNewIdentifier)
        {
            // Each assignment goes through RaiseAndSetIfChanged, so notifications fire only for
            // values that differ from the field defaults (null, false or the enum's zero value).
            Server = entity.Server;
            Database = entity.Database;
            UserName = entity.UserName;
            Password = entity.Password;
            ExecuteOnOverallStatus = entity.ExecuteOnOverallStatus;
            ExecuteOnNokToBuild = entity.ExecuteOnNokToBuild;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Display Name is the label and GroupName the category the property grid shows; the four
        /// connection values share the "Input" group.
        /// </summary>
        [Display(Name = "Remote Server", GroupName = "Input")]
        public string Server
        {
            get => _server;
            set => this.RaiseAndSetIfChanged(ref _server, value);
        }

        [Display(Name = "Remote Database", GroupName = "Input")]
        public string Database
        {
            get => _database;
            set => this.RaiseAndSetIfChanged(ref _database, value);
        }

        [Display(Name = "Remote User Name", GroupName = "Input")]
        public string UserName
        {
            get => _userName;
            set => this.RaiseAndSetIfChanged(ref _userName, value);
        }

        [Display(Name = "Remote Password", GroupName = "Input")]
        public string Password
        {
            get => _password;
            set => this.RaiseAndSetIfChanged(ref _password, value);
        }

        /// <summary>
        /// This and the next property use GroupName "Inputs", a different string from the
        /// connection properties above, so a grid that groups by that name lists them separately.
        /// </summary>
        [Display(Name = "Execute Workflow on Overall Status", GroupName = "Inputs")]
        public RallaRex.Polling.Interfaces.OverallStatusEnum ExecuteOnOverallStatus
        {
            get => _executeOnOverallStatus;
            set => this.RaiseAndSetIfChanged(ref _executeOnOverallStatus, value);
        }

        [Display(Name = "Execute Workflow on NOK to Build", GroupName = "Inputs")]
        public bool ExecuteOnNokToBuild
        {
            get => _executeOnNokToBuild;
            set => this.RaiseAndSetIfChanged(ref _executeOnNokToBuild, value);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Builds a new entity rather than updating the one given to the constructor; keep its six
        /// assignments in step with the constructor's, since a value read in one but not written in
        /// the other would not survive editing.
        /// </summary>
        protected override ExecuteSqlCommandEntity InitializeModel()
        {
            return new ExecuteSqlCommandEntity
            {
                Server = Server,
                Database = Database,
                UserName = UserName,
                Password = Password,
                ExecuteOnOverallStatus = ExecuteOnOverallStatus,
                ExecuteOnNokToBuild = ExecuteOnNokToBuild
            };
        }

        #endregion
    }
}
