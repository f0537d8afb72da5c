// Stand-in for Behavior Designer's task classes (behaviour tree plug-in, not available here): tasks, composites, attributes.
using System;
using System.Collections.Generic;
using UnityEngine;

// In the global namespace: task files that import both System.Threading.Tasks and this plug-in name it unqualified.
public enum TaskStatus { Inactive, Failure, Success, Running }

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;
        internal TaskStatus status;

        internal void Init(Behavior owner)
        {
            gameObject = owner.gameObject;
            transform = owner.transform;
        }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnEnd() { }
        public virtual void OnDrawGizmos() { }

        // Enters the task if it is not running, updates it once and ends it when it finishes.
        // Inactive means the tree was stopped meanwhile.
        internal TaskStatus Run()
        {
            if (status != TaskStatus.Running)
            {
                status = TaskStatus.Running;
                OnStart();
                if (status == TaskStatus.Inactive) return status;
            }
            TaskStatus s = OnUpdate();
            if (status == TaskStatus.Inactive) return status;
            status = s;
            if (s != TaskStatus.Running) OnEnd();
            return s;
        }

        internal virtual void Stop()
        {
            TaskStatus s = status;
            status = TaskStatus.Inactive;
            if (s == TaskStatus.Running) OnEnd();
        }
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }

    public enum AbortType { None, LowerPriority }

    // Runs its children in order within one tick until one returns StopOn (or is running).
    // An earlier child with abortType LowerPriority re-checks the conditionals of its last run each tick; when one
    // changes, the running later child is stopped and the run goes on from that earlier child.
    public abstract class Composite : Task
    {
        internal readonly List<Task> children = new List<Task>();
        int index;
        public AbortType abortType;

        internal abstract TaskStatus StopOn { get; }

        public override void OnStart()
        {
            index = 0;
            foreach (Task c in children) c.status = TaskStatus.Inactive;
        }

        public override TaskStatus OnUpdate()
        {
            for (int j = 0; j < index && index < children.Count; j++)
                if (children[j] is Composite c && c.abortType == AbortType.LowerPriority && c.children.Exists(t => t is Conditional && t.status != TaskStatus.Inactive && t.OnUpdate() != t.status))
                {
                    children[index].Stop();
                    index = j;
                }
            for (; index < children.Count; index++)
            {
                TaskStatus s = children[index].Run();
                if (s == TaskStatus.Running || s == TaskStatus.Inactive || s == StopOn) return s;
            }
            return StopOn == TaskStatus.Failure ? TaskStatus.Success : TaskStatus.Failure;
        }

        internal override void Stop()
        {
            foreach (Task c in children) c.Stop();
            base.Stop();
        }
    }

    public class Sequence : Composite
    {
        internal override TaskStatus StopOn { get { return TaskStatus.Failure; } }
    }

    public class Selector : Composite
    {
        internal override TaskStatus StopOn { get { return TaskStatus.Success; } }
    }

    public class TaskCategoryAttribute : Attribute { public TaskCategoryAttribute(string category) { } }

    public class TaskDescriptionAttribute : Attribute { public TaskDescriptionAttribute(string description) { } }

    public class TaskIconAttribute : Attribute { public TaskIconAttribute(string iconPath) { } }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
