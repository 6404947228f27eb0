// Stand-in for the analysis program's API: assignments to point, frame and area objects
// (restraints, releases, sections, offsets, insertion point, local axes, loads, groups and
// selection), each kept on the object it reached, and the selection read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAFEv1
{
    public partial class cSapModel
    {
        /// <summary>
        /// Runs the assignment on the objects of one kind that (name, itemType) reaches: the named
        /// object, the group's members of this kind, or the selected objects of this kind. 1 when
        /// the object or group is missing or the item type is none of these.
        /// </summary>
        internal int Assign<T>(Dictionary<string, T> objects, string name, eItemType itemType, Action<T> set) where T : cItem
        {
            IEnumerable<T> targets;
            if (itemType == eItemType.Objects && objects.ContainsKey(name)) targets = new[] { objects[name] };
            else if (itemType == eItemType.Group && Groups.ContainsKey(name))
                targets = objects.Values.Where(o => o.Groups.Contains(name));
            else if (itemType == eItemType.SelectedObjects) targets = objects.Values.Where(o => o.Selected);
            else return 1;
            foreach (T item in targets.ToList()) set(item);
            return 0;
        }

        /// <summary>
        /// Keeps a load on each object reached, in Given under "method pattern" as the list of its
        /// loads: the new load alone when replacing, else after the earlier ones. 1 when the load
        /// pattern is missing.
        /// </summary>
        internal int AssignLoad<T>(Dictionary<string, T> objects, string name, eItemType itemType, string method,
            string pattern, bool replace, params object[] load) where T : cItem
        {
            if (!LoadPatternNames.Contains(pattern)) return 1;
            string key = method + " " + pattern;
            return Assign(objects, name, itemType, o => o.Given[key] =
                replace || !o.Given.TryGetValue(key, out object[] loads) ? new object[] { load } : loads.Concat(new object[] { load }).ToArray());
        }

        /// <summary>Adds the object to the group, or takes it out when removing. 1 when the group is missing.</summary>
        internal int GroupAssign<T>(Dictionary<string, T> objects, string name, string group, bool remove, eItemType itemType) where T : cItem
        {
            if (!Groups.ContainsKey(group)) return 1;
            return Assign(objects, name, itemType, o => { if (remove) o.Groups.Remove(group); else o.Groups.Add(group); });
        }

        internal int Select<T>(Dictionary<string, T> objects, string name, bool selected, eItemType itemType) where T : cItem =>
            Assign(objects, name, itemType, o => o.Selected = selected);
    }

    public partial class cPointObj
    {
        public int SetRestraint(string Name, ref bool[] Value, eItemType ItemType)
        {
            bool[] value = (bool[])Value.Clone();
            return Model.Assign(Model.Points, Name, ItemType, p => p.Record(nameof(SetRestraint), value));
        }

        public int SetLoadForce(string Name, string LoadPat, ref double[] Value, bool Replace, string CSys, eItemType ItemType) =>
            Model.AssignLoad(Model.Points, Name, ItemType, nameof(SetLoadForce), LoadPat, Replace, Value.Clone(), CSys);

        public int SetLoadDispl(string Name, string LoadPat, ref double[] Value, bool Replace, string CSys, eItemType ItemType) =>
            Model.AssignLoad(Model.Points, Name, ItemType, nameof(SetLoadDispl), LoadPat, Replace, Value.Clone(), CSys);

        public int SetGroupAssign(string Name, string GroupName, bool Remove, eItemType ItemType) =>
            Model.GroupAssign(Model.Points, Name, GroupName, Remove, ItemType);

        public int SetSelected(string Name, bool Selected, eItemType ItemType) => Model.Select(Model.Points, Name, Selected, ItemType);
    }

    public partial class cFrameObj
    {
        public int SetReleases(string Name, ref bool[] II, ref bool[] JJ, ref double[] StartValue, ref double[] EndValue, eItemType ItemType)
        {
            object[] given = { II.Clone(), JJ.Clone(), StartValue.Clone(), EndValue.Clone() };
            return Model.Assign(Model.Frames, Name, ItemType, f => f.Record(nameof(SetReleases), given));
        }

        /// <summary>1 when the section is missing.</summary>
        public int SetSection(string Name, string PropName, eItemType ItemType, double SVarRelStartLoc, double SVarTotalLength) =>
            Model.FrameProps.ContainsKey(PropName) ? Model.Assign(Model.Frames, Name, ItemType, f => f.Section = PropName) : 1;

        public int SetEndLengthOffset(string Name, bool AutoOffset, double Length1, double Length2, double RZ, eItemType ItemType) =>
            Model.Assign(Model.Frames, Name, ItemType, f => f.Record(nameof(SetEndLengthOffset), AutoOffset, Length1, Length2, RZ));

        public int SetInsertionPoint(string Name, int CardinalPoint, bool Mirror2, bool StiffTransform, ref double[] Offset1,
            ref double[] Offset2, string CSys, eItemType ItemType)
        {
            object[] given = { CardinalPoint, Mirror2, StiffTransform, Offset1.Clone(), Offset2.Clone(), CSys };
            return Model.Assign(Model.Frames, Name, ItemType, f => f.Record(nameof(SetInsertionPoint), given));
        }

        public int SetLocalAxes(string Name, double Ang, eItemType ItemType) =>
            Model.Assign(Model.Frames, Name, ItemType, f => f.Record(nameof(SetLocalAxes), Ang));

        public int SetLoadDistributed(string Name, string LoadPat, int MyType, int Dir, double Dist1, double Dist2, double Val1,
            double Val2, string CSys, bool RelDist, bool Replace, eItemType ItemType) =>
            Model.AssignLoad(Model.Frames, Name, ItemType, nameof(SetLoadDistributed), LoadPat, Replace, MyType, Dir, Dist1, Dist2, Val1, Val2, CSys, RelDist);

        public int SetLoadPoint(string Name, string LoadPat, int MyType, int Dir, double Dist, double Val, string CSys, bool RelDist,
            bool Replace, eItemType ItemType) =>
            Model.AssignLoad(Model.Frames, Name, ItemType, nameof(SetLoadPoint), LoadPat, Replace, MyType, Dir, Dist, Val, CSys, RelDist);

        public int SetGroupAssign(string Name, string GroupName, bool Remove, eItemType ItemType) =>
            Model.GroupAssign(Model.Frames, Name, GroupName, Remove, ItemType);

        public int SetSelected(string Name, bool Selected, eItemType ItemType) => Model.Select(Model.Frames, Name, Selected, ItemType);
    }

    public partial class cAreaObj
    {
        /// <summary>1 when the area section is missing.</summary>
        public int SetProperty(string Name, string PropName, eItemType ItemType) =>
            Model.AreaProps.ContainsKey(PropName) ? Model.Assign(Model.Areas, Name, ItemType, a => a.Property = PropName) : 1;

        public int SetLoadUniform(string Name, string LoadPat, double Value, int Dir, bool Replace, string CSys, eItemType ItemType) =>
            Model.AssignLoad(Model.Areas, Name, ItemType, nameof(SetLoadUniform), LoadPat, Replace, Value, Dir, CSys);

        public int SetGroupAssign(string Name, string GroupName, bool Remove, eItemType ItemType) =>
            Model.GroupAssign(Model.Areas, Name, GroupName, Remove, ItemType);

        public int SetSelected(string Name, bool Selected, eItemType ItemType) => Model.Select(Model.Areas, Name, Selected, ItemType);
    }

    public partial class cSelectObj
    {
        /// <summary>The selected objects with their types: 1 point, 2 frame, 5 area.</summary>
        public int GetSelected(ref int NumberItems, ref int[] ObjectType, ref string[] ObjectName)
        {
            var selected = Model.Points.Values.Select(o => (1, (cItem)o)).Concat(Model.Frames.Values.Select(o => (2, (cItem)o)))
                .Concat(Model.Areas.Values.Select(o => (5, (cItem)o))).Where(o => o.Item2.Selected).ToList();
            ObjectType = selected.Select(o => o.Item1).ToArray();
            ObjectName = selected.Select(o => o.Item2.Name).ToArray();
            NumberItems = selected.Count;
            return 0;
        }
    }
}
