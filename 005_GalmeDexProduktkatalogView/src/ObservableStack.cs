/*
 * A stack over ObservableCollection whose last item is the top, so pushes and pops raise the usual
 * collection notifications for bound lists. Peek and Pop throw IndexOutOfRangeException on an
 * empty stack.
 */
using System;
using System.Collections.ObjectModel;

namespace GalmeDex.Produktkatalog.View
{
    public class ObservableStack<T> : ObservableCollection<T>
        where T : new()
    {
        public T Pop()
        {
            T node = Peek();
            this.RemoveAt(this.Count - 1);
            return node;
        }

        public void Push(T item)
        {
            this.Add(item);
        }

        public T Peek()
        {
            if (this.Count == 0)
                throw new IndexOutOfRangeException();

            return this[this.Count - 1];
        }
    }
}
