using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace roaster_core.InterfaceLibrary.Common
{
    /// <summary>
    /// Provides undo and redo functionality for objects, allowing state management through serialization.
    /// To manage states each "state" should be the same object type.  For example, this class was used
    /// to create n undo/redo system for a graphical flowchart - each state was the FlowChart object itself.
    /// </summary>
    /// <remarks>
    /// The JSONUndoRedoManager class maintains a history of object states, enabling users to undo and redo changes made to objects of type T. 
    /// States are stored as JSON strings using the Newtonsoft.Json library for serialization and deserialization. 
    /// This approach allows for efficient storage and retrieval of object states, facilitating complex undo and redo operations.
    /// </remarks>
    /// <typeparam name="T">The type of the object to manage. Must be a reference type.</typeparam>
    public class JSONUndoRedoManager<T> : IDisposable where T : class
    {
        #region privates
        /// <summary>
        /// Each entry is a JSON snapshot, so restored objects are always new instances and never
        /// references to the caller's object.
        /// </summary>
        private Stack<string> _undoStack = new Stack<string>();
        private Stack<string> _redoStack = new Stack<string>();
        private bool disposedValue;
        /// <summary>
        /// This flag is true when the one state left on the undo stack is the baseline, which is
        /// never popped, so CanUndo reports false.
        /// </summary>
        private bool virtualPop = false;
        #endregion
        #region public methods

        /// <summary>
        /// Saves the current state of the specified object to the undo stack and clears the redo stack.
        /// </summary>
        /// <param name="state">The object whose state is to be saved.</param>
        public void SaveState(T state)
        {
            string stateData = JsonConvert.SerializeObject(state);
            _undoStack.Push(stateData);
            // A fresh edit makes every redo state invalid, so the branch is dropped.
            _redoStack.Clear();
            virtualPop = false;
        }
        /// <summary>
        /// Saves the initial state of the object and clears all undo and redo history.
        /// </summary>
        /// <remarks>Use this method to reset the undo/redo stacks and establish a new baseline state. This
        /// is useful when loading a new object or when previous history should no longer be available for undo or redo
        /// operations.</remarks>
        /// <param name="state">The initial state to save.</param>
        public void SaveInitialState(T state)
        {
            _undoStack.Clear();
            _redoStack.Clear();
            SaveState(state);
            // This is set after SaveState, which clears the flag, so that the baseline itself
            // cannot be undone.
            virtualPop = true;
        }
        /// <summary>
        /// Restores the previous state from the undo history and makes it available for redo operations.
        /// </summary>
        /// <remarks>Calling Undo moves the current state to the redo stack, allowing it to be restored
        /// later with a subsequent Redo operation. If only one state remains in the undo history, Undo repeatedly
        /// restores that state without modifying the undo stack. Use this method to implement multi-level undo/redo
        /// functionality in applications such as editors or design tools.</remarks>
        /// <returns>An instance of type T representing the restored object state.</returns>
        /// <exception cref="InvalidOperationException">Thrown when there are no states available to undo.</exception>
        public T Undo()
        {
            if (_undoStack.Count == 0)
            {
                throw new InvalidOperationException("No states to undo.");
            }
            else if (_undoStack.Count == 1 && !virtualPop)
            { // if there is only one state
                string stateData = _undoStack.Peek();
                _redoStack.Push(stateData);
                return JsonConvert.DeserializeObject<T>(_undoStack.Peek());
            }
            else if (_undoStack.Count == 1)
            { // only the baseline remains, which is never popped
                return JsonConvert.DeserializeObject<T>(_undoStack.Peek());
            }
            else
            {
                // The newest state goes to redo and the one below it is returned, so at least one
                // state always stays on the undo stack.
                string stateData = _undoStack.Pop();
                _redoStack.Push(stateData);

                string retStateData = _undoStack.Peek();
                // When only one state is left, it becomes the baseline and further undo is blocked
                // through CanUndo.
                virtualPop = _undoStack.Count == 1;
                return JsonConvert.DeserializeObject<T>(retStateData);
            }
        }
        /// <summary>
        /// Reapplies the last undone state, deserializing and returning the restored object.
        /// </summary>
        /// <remarks>After calling Redo, the specified state is no longer available for further redo
        /// operations. If there are no states to redo, an exception is thrown.</remarks>
        /// <returns>An instance of type T representing the restored object state after redoing the last undone operation.</returns>
        /// <exception cref="InvalidOperationException">Thrown when there are no states available to redo.</exception>
        public T Redo()
        {
            if (_redoStack.Count > 0)
            {
                string stateData = _redoStack.Pop();
                _undoStack.Push(stateData);
                virtualPop = false;
                return JsonConvert.DeserializeObject<T>(stateData);
            }
            else
            {
                throw new InvalidOperationException("No states to redo.");
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are any states available to undo.
        /// </summary>
        public bool CanUndo => _undoStack.Count > 0 && !virtualPop;
        /// <summary>
        /// Gets a value indicating whether there are any states available to redo.
        /// </summary>
        public bool CanRedo => _redoStack.Count > 0;
        /// <summary>
        /// Clears all undo and redo history.
        /// </summary>
        /// <remarks>After calling this method, <see cref="CanUndo"/> and <see cref="CanRedo"/> will
        /// return false until new states are added. Use this method to reset the undo/redo state when starting a new
        /// session or discarding previous changes.</remarks>
        public void Clear()
        {
            // virtualPop is left as it was here, which only matters once new states are saved,
            // because SaveState resets it.
            _undoStack.Clear();
            _redoStack.Clear();
        }

        #endregion
        #region public
        /// <summary>
        /// Releases the unmanaged resources used by the JSONUndoRedoManager and optionally releases the managed
        /// resources.
        /// </summary>
        /// <remarks>Derived classes can override this method to release any additional resources specific
        /// to the derived class.</remarks>
        /// <param name="disposing">A Boolean value indicating whether to release both managed and unmanaged resources. Set to <see
        /// langword="true"/> to release all resources; set to <see langword="false"/> to release only unmanaged
        /// resources. This parameter should be used by derived classes to release their own managed resources when
        /// disposing is <see langword="true"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Clear();
                }
                disposedValue = true;
            }
        }
        /// <summary>
        /// Releases all resources used by the current instance of the JSONUndoRedoManager class.
        /// </summary>
        /// <remarks>Call this method when you are finished using the JSONUndoRedoManager instance to free
        /// both managed and unmanaged resources. After calling Dispose, the instance should not be used.</remarks>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
    #endregion
}
