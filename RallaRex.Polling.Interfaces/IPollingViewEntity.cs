/*
 * Extends IEntity for the view side with start, stop and clear commands, nullable percentage and
 * average-duration figures, child view entities, and stats updates taken from a
 * PollingStatsEntity. It also turns the entity back into an IUniqueItem model and saves it with an
 * optional area id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;

namespace RallaRex.Polling.Interfaces
{
    public interface IPollingViewEntity : IEntity
    {
        ICommand StartCommand { get; }
        ICommand StopCommand { get; }
        ICommand ClearCommand { get; }

        double? ReadPercentage { get; }
        double? ReadAvgDuration { get; }
        double? WritePercentage { get; }
        double? WriteAvgDuration { get; }
        double? QueryPercentage { get; }
        double? QueryAvgDuration { get; }

        IUniqueItem GetModel(IUniqueItem parent = null);
        Task Save(short? areaId = null);

        IList<IPollingViewEntity> Children { get; }

        void UpdateStats(PollingStatsEntity entity);
    }

    public interface IPollingViewEntity<out T> : IPollingViewEntity where T : IUniqueItem
    {
        /// <summary>
        /// Hides the untyped GetModel with one that returns T; unlike the base method, parent has
        /// no default here.
        /// </summary>
        new T GetModel(IUniqueItem parent);
    }
}
