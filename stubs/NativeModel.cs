// Stand-in for the program's native (C++) machine-definition model, which this library does not
// contain: the host program owns these objects and hands them to the view models. Each struct lives
// in native memory as the C++ object would, and keeps its managed state through a GCHandle. A
// command is only recorded here; the program's work behind it is not rebuilt.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using std;

namespace Cnc.Dorriria.MachineDefinition.Configuration.Observable
{
    /// <summary>
    /// A native observable object: named values (a string as a native UTF-16 copy, a bool, an int),
    /// named child objects, a record of the commands it was asked to run, and its observers. Setting
    /// a value tells every attached observer the value's name.
    /// </summary>
    public unsafe struct IObservableModelProxy
    {
        private IntPtr m_State;

        private sealed class State
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public readonly Dictionary<string, IntPtr> Children = new Dictionary<string, IntPtr>();
            public readonly List<(string Command, string Parameter)> Commands = new List<(string Command, string Parameter)>();
            public readonly List<IntPtr> Observers = new List<IntPtr>();
        }

        private State Data
        {
            get
            {
                if (m_State == IntPtr.Zero)
                    m_State = GCHandle.ToIntPtr(GCHandle.Alloc(new State()));
                return (State)GCHandle.FromIntPtr(m_State).Target;
            }
        }

        /// <summary>
        /// The child object of that name, made on first use.
        /// </summary>
        public IObservableModelProxy* Child(string name)
        {
            if (!Data.Children.TryGetValue(name, out IntPtr child))
                Data.Children[name] = child = (IntPtr)NativeMethods.New<IObservableModelProxy>();
            return (IObservableModelProxy*)child;
        }

        public char* GetString(string name) { return (char*)Get<IntPtr>(name); }

        public void SetString(string name, char* value) { SetString(name, Marshal.PtrToStringUni((IntPtr)value)); }

        public void SetString(string name, string value)
        {
            IntPtr previous = Get<IntPtr>(name);
            Set(name, Marshal.StringToHGlobalUni(value));
            Marshal.FreeHGlobal(previous);
        }

        public bool GetBool(string name) { return Get<bool>(name); }

        public void SetBool(string name, bool value) { Set(name, value); }

        public int GetInt(string name) { return Get<int>(name); }

        public void SetInt(string name, int value) { Set(name, value); }

        private T Get<T>(string name)
        {
            return Data.Values.TryGetValue(name, out object value) ? (T)value : default(T);
        }

        private void Set(string name, object value)
        {
            Data.Values[name] = value;
            foreach (IntPtr observer in Data.Observers.ToArray())
                ((Action<string>)((NativeBuffer64*)observer)->Target)(name);
        }

        public void Execute(string command, string parameter) { Data.Commands.Add((command, parameter)); }

        /// <summary>
        /// The commands this object was asked to run, in order, with their parameters.
        /// </summary>
        public IReadOnlyList<(string Command, string Parameter)> Commands { get { return Data.Commands; } }

        /// <summary>
        /// Attaches a function object that takes the name of each value that is set.
        /// </summary>
        public void Attach(NativeBuffer64* observer) { Data.Observers.Add((IntPtr)observer); }

        public void Detach(NativeBuffer64* observer) { Data.Observers.Remove((IntPtr)observer); }
    }

    /// <summary>
    /// An ordered list of tree item pointers with at most one observer, a function object told of
    /// each insert and removal.
    /// </summary>
    public unsafe struct ItemCollectionNative
    {
        public delegate void Observer(int index, ITreeItem* item, bool inserted);

        private IntPtr m_Items;
        private NativeBuffer64* m_pObserver;

        private List<IntPtr> Items
        {
            get
            {
                if (m_Items == IntPtr.Zero)
                    m_Items = GCHandle.ToIntPtr(GCHandle.Alloc(new List<IntPtr>()));
                return (List<IntPtr>)GCHandle.FromIntPtr(m_Items).Target;
            }
        }

        public int Count { get { return Items.Count; } }

        public ITreeItem* this[int index] { get { return (ITreeItem*)Items[index]; } }

        public void Insert(int index, ITreeItem* item)
        {
            Items.Insert(index, (IntPtr)item);
            Tell(index, item, true);
        }

        public void RemoveAt(int index)
        {
            ITreeItem* item = this[index];
            Items.RemoveAt(index);
            Tell(index, item, false);
        }

        private void Tell(int index, ITreeItem* item, bool inserted)
        {
            if (m_pObserver != null)
                ((Observer)m_pObserver->Target)(index, item, inserted);
        }

        public void Attach(NativeBuffer64* observer) { m_pObserver = observer; }

        public void Detach(NativeBuffer64* observer)
        {
            if (m_pObserver == observer)
                m_pObserver = null;
        }
    }

    public unsafe struct ITreeItemCollection
    {
        public ItemCollectionNative Items;
    }

    public unsafe struct ITreeItem
    {
        public IObservableModelProxy Proxy;
        public ITreeItemCollection Children;

        public static ITreeItem* Create() { return NativeMethods.New<ITreeItem>(); }
    }

    public unsafe struct ISaveManager
    {
        public IObservableModelProxy Proxy;
        public ITreeItemCollection Children;

        public static ISaveManager* Create() { return NativeMethods.New<ISaveManager>(); }
    }

    public unsafe struct ILoadManager
    {
        public IObservableModelProxy Proxy;
        public ITreeItemCollection Children;

        public static ILoadManager* Create() { return NativeMethods.New<ILoadManager>(); }
    }

    public unsafe struct IAlignSolidChuckJawManager
    {
        public IObservableModelProxy Proxy;

        public static IAlignSolidChuckJawManager* Create() { return NativeMethods.New<IAlignSolidChuckJawManager>(); }
    }

    public unsafe struct IAlignSolidGripperToZManager
    {
        public IObservableModelProxy Proxy;

        public static IAlignSolidGripperToZManager* Create() { return NativeMethods.New<IAlignSolidGripperToZManager>(); }
    }
}
