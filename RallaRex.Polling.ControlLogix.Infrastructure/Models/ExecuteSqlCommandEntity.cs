/*
 * Settings for a SQL-command workflow node and its value nodes. The node carries the connection
 * settings and two filters, ExecuteOnOverallStatus and ExecuteOnNokToBuild. Each
 * ExecuteSqlCommandValueEntity wraps a single ISqlCommand. Both classes share the same Identifier,
 * Name, AutoStart, Children and Parent pattern, and neither links itself to the other, so the
 * caller wires the tree.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using RallaRex.Polling.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class ExecuteSqlCommandEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Execute SQL Command Workflow";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        /// <summary>
        /// The default is Any, no status filter.
        /// </summary>
        public OverallStatusEnum ExecuteOnOverallStatus { get; set; } = OverallStatusEnum.Any;
        /// <summary>
        /// Server, Database, UserName and Password have no defaults and stay null until configured.
        /// </summary>
        public string Server { get; set; }
        public string Database { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// False unless set, so this filter is off by default.
        /// </summary>
        public bool ExecuteOnNokToBuild { get; set; }
    }

    public class ExecuteSqlCommandValueEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Execute SQL Command Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        /// <summary>
        /// Null until assigned; this class never creates a command itself.
        /// </summary>
        public ISqlCommand SqlCommand { get; set; }
    }
}
