/*
 * Replays a text log of "id -> value" lines onto a model, in file order. Each id is a dotted path:
 * GetObject walks it, treating segments as property names or as positions inside collections, and
 * returns the owner plus the final property name. SetObject converts the text to that property's
 * type and sets it, or, for a collection's Count, appends default-constructed elements. The
 * constructor loads every line, throwing FileNotFoundException if the file is missing. Replay
 * empties the stack, so a second call does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace BrideBex.Common.Model
{
    public sealed class ReplayModel<T>
    {
        private T model;
        /// <summary>
        /// Pending lines, with the earliest on top.
        /// </summary>
        private Stack<string> actions = new Stack<string>();

        public ReplayModel(T model, string source)
        {
            this.model = model;
            ReadFile(source);
        }

        private void ReadFile(string source)
        {
            if (!File.Exists(source))
            {
                throw new FileNotFoundException();
            }

            var allLines = File.ReadAllLines(source);

            // Every line is an action, the first one included; pushing from the end leaves the
            // earliest line on top.
            for (var x = allLines.Length - 1; x >= 0; x--)
            {
                actions.Push(allLines[x]);
            }
        }

        public void Replay()
        {
            while (actions.Count > 0)
            {
                var action = actions.Pop();
                ReplayStep(action);
            }
        }

        public void ReplayStep(string action)
        {
            // Lines without the separator are skipped.
            if (!action.Contains("->"))
            {
                return;
            }

            // Only the text between the first and any second separator becomes the value.
            var split = action.Split(new[] { "->" }, StringSplitOptions.None);
            var id = split[0].Trim();
            var value = split[1].Trim();

            var obj = GetObject(id);
            SetObject(id, obj, value);
        }

        public void SetObject(string origId, Tuple<object, string> obj, string value)
        {
            var property = obj.Item1.GetType().GetProperty(obj.Item2);
            var propertyValue = property.GetValue(obj.Item1, null);
            var type = property.PropertyType;

            var list = obj.Item1 as ICollection;
            if (list != null)
            {
                // Collections only grow: with 2 elements and "Count -> 5", 3 new elements are
                // added; a smaller or equal count adds nothing. Other collection properties are
                // not set.
                if (obj.Item2 == "Count" && int.TryParse(value, out var newCount))
                {
                    var numberOfElementsNeedToAdd = newCount - list.Count;
                    for (var x = 0; x < numberOfElementsNeedToAdd; x++)
                    {
                        var elementType = ListOfWhat(obj.Item1);
                        // The element type needs a public parameterless constructor.
                        dynamic newElement = Activator.CreateInstance(elementType);
                        obj.Item1.GetType().GetMethod("Add").Invoke(obj.Item1, new object[] { newElement });
                    }

                    return;
                }
            }
            else
            {
                // Properties currently holding a change-notifying object are not replaced; their
                // inner properties are set through a longer path instead.
                if (propertyValue is INotifyPropertyChanged)
                {
                    return;
                }

                // Enums are parsed case-insensitively; a failed conversion or setter exception
                // skips the line silently.
                try
                {
                    var newValue = type.IsEnum
                        ? Enum.Parse(type, value, true)
                        : Convert.ChangeType(value, type);

                    property.SetValue(obj.Item1, newValue, null);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Dynamic dispatch binds ElementTypeOf at runtime, so an ObservableCollection&lt;Foo&gt;
        /// yields Foo; a collection that does not implement IList&lt;T&gt; fails to bind.
        /// </summary>
        public static Type ListOfWhat(dynamic list)
        {
            return ElementTypeOf(list);
        }

        /// <summary>
        /// This T is the element type and hides the class's T.
        /// </summary>
        private static Type ElementTypeOf<T>(IList<T> list)
        {
            return typeof(T);
        }

        private Tuple<object, string> GetObject(string id)
        {
            return GetObject(id, model);
        }

        private Tuple<object, string> GetObject(string id, object obj)
        {
            // Paths logged from the root begin with a dot. Trace ".Items.2.Name": "Items" is read
            // as a property; "2" picks the third element of that collection; "Name" is returned
            // with that element.
            if (id.StartsWith("."))
            {
                id = id.Remove(0, 1);
            }

            if (id.Contains("."))
            {
                var prefix = id.Substring(0, id.IndexOf("."));
                var list = obj as ICollection;

                if (list != null)
                {
                    // A non-numeric segment on a collection throws here. If the index is past the
                    // end, no element matches and the collection is returned with the rest of the
                    // path as the name.
                    var prefixNumber = int.Parse(prefix);
                    var itemNumber = 0;

                    foreach (var item in list)
                    {
                        if (itemNumber == prefixNumber)
                        {
                            // The remainder starts with its dot, which the next call strips.
                            return GetObject(id.Substring(id.IndexOf(".")), item);
                        }

                        itemNumber++;
                    }
                }
                else
                {
                    var property = obj.GetType().GetProperty(prefix).GetValue(obj, null);
                    return GetObject(id.Substring(id.IndexOf(".")), property);
                }
            }

            return new Tuple<object, string>(obj, id);
        }
    }
}
