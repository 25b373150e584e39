using System.Collections.Generic;

namespace Balls
{
    /// <summary>
    /// Does implement an Undo/Redo Stack.
    /// Unlimited Undo Depth if UndoDepth is set to 0, otherwise will create a stack of given size.
    /// When full, the oldest saved step is removed to make room for the new one.
    /// </summary>
    /// <typeparam name="T">Type of the data object </typeparam>
    public class UndoRedo<T>
    {
        /// <summary>
        /// Items are kept oldest first; Add appends at the end and, when full, drops index 0.
        /// </summary>
        private List<T> list;                   // data list
        /// <summary>
        /// One-based position: the current item is list[pointer - 1], and Add always sets it to the
        /// count, so 0 means empty.
        /// </summary>
        private int pointer;                    // the pointer to the actual undo item
        private int maxUndoDepth;               // max undo item count

        /// <summary>
        /// Creates a Stack of unlimited Depth
        /// </summary>
        public UndoRedo()
            : this(0)
        {
        }

        /// <summary>
        /// Creates a Stack of given size
        /// </summary>
        public UndoRedo(int undoDepth)
        {
            list = new List<T>();
            pointer = 0;
            maxUndoDepth = undoDepth;
        }

        /// <summary>
        /// Adds an Item to the Stack
        /// If the stack is full, the oldest saved object gets removed.
        /// </summary>
        public void Add(T cItem)
        {
            // Items after the current position are undone steps; a new item replaces them.
            if (pointer < list.Count)
                list.RemoveRange(pointer, list.Count - pointer);
            // Non-short-circuit OR; both sides are side-effect free, so it works like ||. A depth
            // of 0 means no limit.
            if ((list.Count < maxUndoDepth) | (maxUndoDepth == 0))
            {
                list.Add(cItem);
                pointer = list.Count;
            }
            else
            {
                // Full stack: with depth 3 holding A,B,C, adding D leaves B,C,D and pointer 3.
                list.RemoveAt(0);
                list.Add(cItem);
                pointer = list.Count;
            }
        }

        /// <summary>
        /// Get an item of the Stack without Removing it
        /// </summary>
        public T Undo()
        {
            if (list.Count > 0)								// return default value if list count is 0
            {
                // Undo stops at the first item instead of going to 0, so pointer - 1 is never
                // negative.
                if (pointer > 1)
                    pointer--;
                return list[pointer - 1];
            }
            else
                return default(T);
        }

        /// <summary>
        /// Get an item of the Stack without removing it
        /// </summary>
        public T Redo()
        {
            if (list.Count > 0)
            {
                // Redo stops at the newest item, so calling it at the end keeps returning that
                // item.
                if (pointer < list.Count)
                    pointer++;
                return list[pointer - 1];
            }
            else
                return default(T);
        }

        /// <summary>
        /// Deletes the whole List
        /// </summary>
        public void Clear()
        {
            list.Clear();
            pointer = 0;
        }

        /// <summary>
        /// Returns the count of done undo actions
        /// </summary>
        public int UndoCount
        {
            get
            {
                return list.Count;
            }
        }

        /// <summary>
        /// The max steps to undo
        /// </summary>
        public int UndoMax
        {
            set
            {
                maxUndoDepth = value;
            }
        }

        /// <summary>
        /// Gets the current undo position
        /// </summary>
        public int UndoPointer
        {
            get
            {
                return pointer;
            }
        }

        /// <summary>
        /// Gets the Last Object from the List and Removes it
        /// </summary>
        public T UndoOut()
        {
            T cOut = default(T);
            if (list.Count > 0)								// return default value if list count is 0
            {
                cOut = list[list.Count - 1];					// get the last object in list
                list.RemoveAt(list.Count - 1);					// remove it from list

                // After removing the last item the pointer may be one past the end; clamp it so
                // list[pointer - 1] stays valid.
                if (pointer > list.Count) // make sure, undo pointer stays in range 
                    pointer = list.Count;
            }
            else
            {
                cOut = default(T);                            // set it to default if list is empty
            }

            return cOut;
        }
    }
}
