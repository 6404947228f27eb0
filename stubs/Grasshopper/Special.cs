// Stand-in for Grasshopper's kernel: the canvas objects that feed values into inputs (panel,
// toggle, slider, value list). Each outputs the value it holds.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
    public abstract class GH_ValueSource<T> : GH_Param<T> where T : class, IGH_Goo
    {
        protected GH_ValueSource(string name) : base(name, name, name, GH_ParamAccess.item) { }
        protected abstract T Current { get; }

        public override GH_Structure<T> VolatileData
        {
            get
            {
                var data = new GH_Structure<T>();
                if (Current != null) data.Append(Current);
                return data;
            }
        }
    }

    public class GH_Panel : GH_ValueSource<GH_String>
    {
        public GH_Panel() : base("Panel") { }
        public string UserText { get; set; } = "";
        protected override GH_String Current => new GH_String(UserText);
    }

    public class GH_BooleanToggle : GH_ValueSource<GH_Boolean>
    {
        public GH_BooleanToggle() : base("Boolean Toggle") { }
        public bool Value { get; set; }
        protected override GH_Boolean Current => new GH_Boolean(Value);
    }

    public class GH_NumberSlider : GH_ValueSource<GH_Number>
    {
        public GH_NumberSlider() : base("Number Slider") { }
        /// <summary>
        /// Min and max are not kept and the value is not clamped to them, unlike Grasshopper's
        /// slider.
        /// </summary>
        public double Value { get; private set; }

        /// <summary>Takes the value of "min&lt;value&lt;max", read in the current culture as the caller writes it.</summary>
        public void SetInitCode(string code) => Value = double.Parse(code.Split('<')[1], CultureInfo.CurrentCulture);

        protected override GH_Number Current => new GH_Number(Value);
    }

    public enum GH_ValueListMode { DropDown }

    public class GH_ValueListItem
    {
        public GH_ValueListItem(string name, string expression) { Name = name; Expression = expression; }
        public string Name { get; }
        public string Expression { get; }
        public bool Selected { get; set; }
    }

    public class GH_ValueList : GH_ValueSource<GH_String>
    {
        public GH_ValueList() : base("Value List") { }
        public GH_ValueListMode ListMode { get; set; }
        public List<GH_ValueListItem> ListItems { get; } = new List<GH_ValueListItem>();

        public void SelectItem(int index)
        {
            for (int i = 0; i < ListItems.Count; i++) ListItems[i].Selected = i == index;
        }

        /// <summary>
        /// The expression is passed on as its raw text without Grasshopper's evaluation, so a
        /// quoted expression keeps its quotes.
        /// </summary>
        protected override GH_String Current =>
            ListItems.Where(i => i.Selected).Select(i => new GH_String(i.Expression)).FirstOrDefault();
    }
}
