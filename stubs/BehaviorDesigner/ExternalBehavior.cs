// Stand-in for Behavior Designer's ExternalBehavior (behaviour tree plug-in, not available here): a tree read from a plain file.
// Tree file: Resources/<path>.json, loaded with Resources.Load<ExternalBehavior>(path), e.g.
//   { "fields": { "root": { "type": "Selector", "children": [
//       { "type": "Sequence", "children": [
//           { "type": "IfSeePlayer" },
//           { "type": "Threaten", "fields": [ { "name": "threatenAnimName", "value": "M_wife_howl" } ] } ] },
//       { "type": "RouteMove", "fields": [ { "name": "Speed", "value": "1.5" } ] } ] } } }
// "type": task class name, looked up in all loaded assemblies (Sequence and Selector are the composites here;
// the game's tasks are in the global namespace; a full name works too). "children": only for composites.
// "fields": task field (public or not, also inherited) and its value as text: number, bool, enum member name,
// string; a SharedFloat etc. gets a new shared variable holding that value.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class ExternalBehavior : ScriptableObject
    {
        public TaskData root;
    }

    [Serializable]
    public class TaskData
    {
        public string type;
        public List<TaskData> children;
        public List<FieldData> fields;
    }

    [Serializable]
    public class FieldData
    {
        public string name;
        public string value;
    }
}
