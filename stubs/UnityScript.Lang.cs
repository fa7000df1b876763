// Stand-in for the engine maker's UnityScript runtime (UnityScript.Lang), which no package serves:
// the growing Array and parseInt, the only members that src/ calls.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        private List<object> items = new List<object>();

        public object this[int index] { get { return items[index]; } }

        public int length { get { return items.Count; } }

        public void Push(object value) { items.Add(value); }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) { return int.Parse(value); }
    }
}
