namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using RallaRex.Interfaces;

    /// <summary>
    /// Base for the two get-build configurations, supplying the shared IUniqueItem members; each
    /// subclass must override Name to give its own default display name.
    /// </summary>
    public abstract class GetBuildEntity : IUniqueItem
    {
        public abstract string Name { get; set; }

        public string Identifier { get; set; } = Guid.NewGuid().ToString();

        public IUniqueItem Parent { get; set; }

        public bool AutoStart { get; set; } = true;

        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
    }
}
