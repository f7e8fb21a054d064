using System;


namespace Elvera.Services.CoreApi.Utils
{
    /// <summary>
    /// Wraps a value and exposes it's shallow copy so it can be updated as if it were the original value.
    /// </summary>
    /// <remarks>
    /// All the changes are applied to the clone, not the original object.
    /// </remarks>
    /// <typeparam name="T">The value type, which must implement <see cref="ICloneable"/> and be a reference type.</typeparam>
    public struct UpdateBox<T> where T : class, ICloneable
    {
        /// <summary>
        /// This is a struct: copies of a box made before Update() will not see the clone made
        /// afterwards.
        /// </summary>
        private T _original;

        private T _updated;

        /// <summary>
        /// Gets a value indicating whether the value has changes or not.
        /// </summary>
        public bool HasChanges => _updated != null;

        /// <summary>
        /// Gets a changeable value.
        /// </summary>
        /// <remarks>
        /// If it's not updated yet, then returns the original value.
        /// If it's updated, then returns the updated shallow copy.
        /// </remarks>
        public T Current => _updated ?? _original;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateBox{T}"/> struct.
        /// </summary>
        /// <param name="original">The original value.</param>
        public UpdateBox(T original)
        {
            _original = original;
            _updated = null;
        }

        /// <summary>
        /// Updates the value making a shallow copy if needed.
        /// </summary>
        /// <returns>A value you can update.</returns>
        /// <remarks>Once this method is being called, <see cref="Current"/> will always return the same updated value.</remarks>
        public T Update()
        {
            if (_updated == null)
            {
                // The clone is made once, on the first call to Update(); later calls keep
                // returning the same clone.
                _updated = (T)_original.Clone();
            }
            return _updated;
        }
    }
}
