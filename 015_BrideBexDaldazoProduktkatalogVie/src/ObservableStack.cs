/*
 * A stack built on ObservableCollection whose top is the last element, so Push and Pop append and
 * remove at the end and raise the collection's change notifications.
 */
namespace BrideBex.Daldazo.Produktkatalog.View
{
    using System;
  using System.Collections.ObjectModel;

    public class ObservableStack<T>: ObservableCollection<T> where T: new() 
  {
    #region Public Methods and Operators

    public T Pop()
    {
      // Peek throws on an empty stack, so Pop removes nothing then.
      T val = Peek();
      RemoveAt(Count - 1);
      return val;

    }

    public void Push(T item)
    {
      Add(item);
    }

    public T Peek()
    {
      if (Count == 0)
      {
        throw new IndexOutOfRangeException();
      }
      return this[Count - 1];

    }

    #endregion
  }
}
