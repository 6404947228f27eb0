/*
 * Outputs a fixed support of six restraint flags, all true, on every solve that passes the EULA
 * check. It has no inputs, and its output equals FastRestraints with index 0.
 */
using System;


using Grasshopper;
using Grasshopper.Kernel;

using System.Drawing;

using Grasshopper.Kernel;

using GH_SAFE;

using SAFEv1;
using System.Windows.Forms;

namespace GH_SAFE
{
    public class Fix : GH_Component
    {
        GH_Document GrasshopperDocument;

        IGH_Component Component;

        public Fix()
          : base("Fix Support", "FS", "Fix support", "CondorShell", " Assign")
        {
        }

        public override Guid ComponentGuid => new Guid("326af484-42c8-483d-b67a-6051b225d6be");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Fix_support;

        /// <summary>
        /// The obscure flag keeps it off the normal toolbar display while it can still be found by
        /// search.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;


        //------------------Codigo principal
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {


        }



        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBooleanParameter("Restraint", "R", "Restraint", GH_ParamAccess.item);

        }




        //---------Our magic
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            Component = this;
            GrasshopperDocument = OnPingDocument();
            // The array is rebuilt on each solve and always sent as a list of six true values.
            bool[] Restraint = new bool[6];
            Restraint[0] = true;
            Restraint[1] = true;
            Restraint[2] = true;
            Restraint[3] = true;
            Restraint[4] = true;
            Restraint[5] = true;

            // The output has item access, so SetDataList delivers the six flags as a list.
            DA.SetDataList(0, Restraint);


        }
    }

}
