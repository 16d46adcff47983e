using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using RallaRex.Interfaces;
using RallaRex.Polling.Interfaces;

namespace RallaRex.Polling.Infrastructure
{
    /// <summary>
    ///     Base implementation of a <see cref="IServiceWrappingFactory{TEntity,TViewModel}" />.
    /// </summary>
    /// <typeparam name="TEntity">
    ///     <inheritdoc cref="IServiceWrappingFactory{TEntity,TViewModel}" path="//typeparam[@name='TServiceEntity']" />
    /// </typeparam>
    /// <typeparam name="TViewModel">
    ///     <inheritdoc cref="IServiceWrappingFactory{TEntity,TViewModel}" path="//typeparam[@name='TViewModelEntity']" />
    /// </typeparam>
    [PublicAPI]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
    public abstract class BaseServiceWrappingFactory<TEntity, TViewModel> : IServiceWrappingFactory<TEntity, TViewModel>
        where TEntity : class
        where TViewModel : class, IPollingServiceEntity<TEntity>
    {
        /// <inheritdoc />
        public abstract string Name { get; }

        /// <inheritdoc />
        public abstract System.Collections.Generic.IEnumerable<string> ChildOf { get; }

        /// <inheritdoc />
        public abstract System.Collections.Generic.IEnumerable<string> ParentToo { get; }

        /// <summary>
        ///     Creates the wrapper for the entity.
        /// </summary>
        /// <param name="obj">
        ///     <inheritdoc cref="IServiceWrappingFactory{TEntity,TViewModel}.Wrap(TEntity)" path="//param[@name='obj']" />
        /// </param>
        /// <returns>
        ///     <inheritdoc cref="IServiceWrappingFactory{TEntity,TViewModel}.Wrap(TEntity)" path="//returns" />
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        ///     <inheritdoc cref="IServiceWrappingFactory{TEntity,TViewModel}.Wrap(TEntity)" path="//exception[@cref='System.ArgumentNullException']" />
        /// </exception>
        /// <exception cref="System.ArgumentException">
        ///     <inheritdoc cref="IServiceWrappingFactory{TEntity,TViewModel}.Wrap(TEntity)" path="//exception[@cref='System.ArgumentException']" />
        /// </exception>
        protected abstract TViewModel CreateWrapper(TEntity obj);

        /// <summary>
        ///     <inheritdoc cref="IServiceWrappingFactory{TEntity,TViewModel}" path="//typeparam[@name='TServiceEntity']" />
        /// </summary>
        public System.Type InputType => typeof(TEntity);

        /// <summary>
        ///     <inheritdoc cref="IServiceWrappingFactory{TEntity,TViewModel}" path="//typeparam[@name='TViewModelEntity']" />
        /// </summary>
        public System.Type OutputType => typeof(TViewModel);

        /// <inheritdoc />
        public TViewModel Wrap(TEntity obj)
        {
            // The null check sits here so that CreateWrapper overrides never receive null and do
            // not need their own check.
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            return CreateWrapper(obj);
        }

        /// <inheritdoc />
        public TViewModel Wrap(object obj)
        {
            // This overload serves callers that only know the non-generic interface. The null
            // check must come before GetType(), which would otherwise throw
            // NullReferenceException.
            if (obj is null) throw new ArgumentNullException(nameof(obj));
            // The type must match exactly. An instance of a subclass of TEntity is rejected even
            // though the cast below would succeed. The exception message is just the text "obj".
            if (InputType != obj.GetType()) throw new ArgumentException(nameof(obj));
            return Wrap((TEntity)obj);
        }

        /// <inheritdoc />
        IPollingServiceEntity IServiceWrappingFactory.Wrap(object obj)
        {
            // The non-generic interface entry point is routed through the checked overload, so it
            // gets the same null and exact-type rules.
            return Wrap(obj);
        }
    }

    /// <summary>
    ///     Base implementation of a <see cref="IViewWrappingFactory{TEntity,TViewModel}" />.
    /// </summary>
    /// <typeparam name="TEntity">
    ///     <inheritdoc cref="IViewWrappingFactory{TEntity,TViewModel}" path="//typeparam[@name='TServiceEntity']" />
    /// </typeparam>
    /// <typeparam name="TViewModel">
    ///     <inheritdoc cref="IViewWrappingFactory{TEntity,TViewModel}" path="//typeparam[@name='TViewModelEntity']" />
    /// </typeparam>
    [PublicAPI]
    [SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
    public abstract class BaseViewWrappingFactory<TEntity, TViewModel> : IViewWrappingFactory<TEntity, TViewModel>
        where TEntity : class, IUniqueItem
        where TViewModel : class, IPollingViewEntity<TEntity>
    {
        /// <inheritdoc />
        public abstract string Name { get; }

        /// <inheritdoc />
        public abstract System.Collections.Generic.IEnumerable<string> ChildOf { get; }

        /// <inheritdoc />
        public abstract System.Collections.Generic.IEnumerable<string> ParentToo { get; }

        /// <inheritdoc />
        public bool Obsolete { get; }

        /// <summary>
        ///     Creates the wrapper for the entity.
        /// </summary>
        /// <param name="obj">
        ///     <inheritdoc
        ///         cref="IViewWrappingFactory{TEntity,TViewModel}.Wrap(TEntity,bool)"
        ///         path="//param[@name='obj']" />
        /// </param>
        /// <param name="generateNewIdentifier">
        ///     <inheritdoc
        ///         cref="IViewWrappingFactory{TEntity,TViewModel}.Wrap(TEntity,bool)"
        ///         path="//param[@name='generateNewIdentifier']" />
        /// </param>
        /// <returns>
        ///     <inheritdoc cref="IViewWrappingFactory{TEntity,TViewModel}.Wrap(TEntity,bool)" path="//returns" />
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        ///     <inheritdoc
        ///         cref="IViewWrappingFactory{TEntity,TViewModel}.Wrap(TEntity,bool)"
        ///         path="//exception[@cref='System.ArgumentNullException']" />
        /// </exception>
        /// <exception cref="System.ArgumentException">
        ///     <inheritdoc
        ///         cref="IViewWrappingFactory{TEntity,TViewModel}.Wrap(TEntity,bool)"
        ///         path="//exception[@cref='System.ArgumentException']" />
        /// </exception>
        protected abstract TViewModel CreateWrapper(TEntity obj, bool generateNewIdentifier);

        /// <summary>
        ///     <inheritdoc cref="IViewWrappingFactory{TEntity,TViewModel}" path="//typeparam[@name='TServiceEntity']" />
        /// </summary>
        public System.Type InputType => typeof(TEntity);

        /// <summary>
        ///     <inheritdoc cref="IViewWrappingFactory{TEntity,TViewModel}" path="//typeparam[@name='TViewModelEntity']" />
        /// </summary>
        public System.Type OutputType => typeof(TViewModel);

        /// <inheritdoc />
        public TViewModel Wrap(TEntity obj, bool generateNewIdentifier)
        {
            // The null check sits here so that CreateWrapper overrides never receive null. The
            // generateNewIdentifier flag is passed on unchanged.
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            return CreateWrapper(obj, generateNewIdentifier);
        }

        /// <inheritdoc />
        public TViewModel Wrap(object obj, bool generateNewIdentifier)
        {
            // This overload serves callers that only know the non-generic interface. The null
            // check must come before GetType().
            if (obj is null) throw new ArgumentNullException(nameof(obj));
            // The type must match exactly, so a subclass of TEntity is rejected here. The
            // exception message is just the text "obj".
            if (InputType != obj.GetType()) throw new ArgumentException(nameof(obj));
            return Wrap((TEntity)obj, generateNewIdentifier);
        }

        /// <inheritdoc />
        IPollingViewEntity IViewWrappingFactory.Wrap(object obj, bool generateNewIdentifier)
        {
            // The non-generic interface entry point is routed through the checked overload, so the
            // null and exact-type rules still apply.
            return Wrap(obj, generateNewIdentifier);
        }

        protected BaseViewWrappingFactory()
        {
            // GetType() is the concrete derived factory, so an [Obsolete] attribute on that
            // subclass sets the flag. The flag is read once at construction and never changes
            // afterwards.
            Obsolete = GetType().GetCustomAttributes(typeof(ObsoleteAttribute), true).Length > 0;
        }
    }
}
