// Stand-in for Behavior Designer's Behavior/BehaviorTree components (behaviour tree plug-in, not available here): build and tick a tree.
using System;
using System.Reflection;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        ExternalBehavior externalBehavior;
        Task root;
        bool running;

        // Assigning a tree stops the current one and starts the new one.
        public ExternalBehavior ExternalBehavior
        {
            get { return externalBehavior; }
            set
            {
                DisableBehavior();
                externalBehavior = value;
                root = null;
                EnableBehavior();
            }
        }

        // Ticks the tree; a finished root starts again on the next tick.
        void Update()
        {
            // This stub ticks the root every frame, so a finished tree runs again. In Behavior
            // Designer a completed tree stops unless restartWhenComplete is set.
            if (running) root.Run();
        }

        public void EnableBehavior()
        {
            if (running || externalBehavior == null || externalBehavior.root == null) return;
            if (root == null) root = Build(externalBehavior.root);
            running = true;
        }

        public void DisableBehavior()
        {
            if (!running) return;
            running = false;
            root.Stop();
        }

        Task Build(TaskData data)
        {
            Type type = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                type = type ?? a.GetType("BehaviorDesigner.Runtime.Tasks." + data.type) ?? a.GetType(data.type);
            if (type == null) throw new ArgumentException("Unknown task type " + data.type);
            Task task = (Task)Activator.CreateInstance(type);
            task.Init(this);
            if (data.fields != null)
                foreach (FieldData f in data.fields)
                {
                    FieldInfo field = null;
                    for (Type t = type; field == null; t = t.BaseType)
                        field = t.GetField(f.name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                    if (typeof(SharedVariable).IsAssignableFrom(field.FieldType))
                    {
                        var shared = (SharedVariable)Activator.CreateInstance(field.FieldType);
                        shared.Parse(f.value);
                        field.SetValue(task, shared);
                    }
                    else field.SetValue(task, SharedVariable.Convert(f.value, field.FieldType));
                }
            task.OnAwake();
            if (data.children != null && task is Composite composite)
                foreach (TaskData c in data.children) composite.children.Add(Build(c));
            return task;
        }
    }

    public class BehaviorTree : Behavior { }
}
