/*
 * Grasshopper component that hooks into an already running SAFE process through its COM helper and
 * outputs that process's cSapModel, which other CondorShell components take as their CSI Model
 * input. Only the EULA flag gates it; the license type is not checked. SolveInstance wires a false
 * toggle to an empty Attach input, so nothing happens until the user flips it. The file also
 * defines the static ParamBoolean helper that creates and connects that toggle.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using SAFEv1;
using Grasshopper.Kernel.Parameters;
using System.Drawing;
using GH_SAFE.Properties;


namespace GH_SAFE
{
    public class GralFunctions_AttachToInstance : GH_Component
    {
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        /// <summary>
        /// Initializes a new instance of the GralFunctions_AttachToInstance class.
        /// </summary>
        public GralFunctions_AttachToInstance()
          : base("Attach to Instance", "AI", "Attach to an existing instance of CSI Safe", "CondorShell", "     General")
        {
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("ccd84422-2520-4e9d-939c-c95fe53d8a04"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.Attach_to_instance_4;
            }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Attach", "A", "Boolean toggle to confirm operation", GH_ParamAccess.item);
            Param_Boolean param = (Param_Boolean)pManager[0];
            // Defaults to false so that attaching happens only after an explicit toggle.
            param.PersistentData.Append(new GH_Boolean(false));
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }

            ///ASISTENCIA DE INGRESO
            Component = this;
            GrasshopperDocument = OnPingDocument();
            // This calls the local static ParamBoolean, passing the cached fields by ref, to place
            // a false toggle on input 0.
            if (Component.Params.Input[0].SourceCount == 0) { ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }

            //INGRESO DE COMPONENTE
            bool Attach = false;
            if (!DA.GetData<bool>(0, ref Attach)) { return; }

            ///SECUENCIA

            if (Attach)
            {
                try
                {
                    
                    cHelper GH_cHelper;
                    cOAPI GH_cOAPI = null;
                    cSapModel GH_cSapModel = null;
                    GH_cHelper = new Helper(); ;
                    // GetObject looks up an existing process by this ProgID instead of starting
                    // one; if none is found it throws and the catch block runs.
                    GH_cOAPI = GH_cHelper.GetObject("CSI.SAFE.API.ETABSObject");
                    GH_cSapModel = GH_cOAPI.SapModel;
                    // The raw cSapModel is output, and downstream components cast the wrapper
                    // value back to it.
                    DA.SetData(0, GH_cSapModel);
                  
                }
                catch (Exception)
                {
                    // A failure shows a modal dialog rather than a runtime message, and output 0
                    // stays empty.
                    System.Windows.Forms.MessageBox.Show("No running instance of the program found or failed to attach.");
                }
            }
        }

        /// <summary>
        /// Lays out the component first so the input grip's pivot is current, then places a new
        /// toggle 300 units left of it and 10 units up; for example, a grip at (500, 200) puts the
        /// toggle at (200, 190).
        /// </summary>
        public static void ParamBoolean(bool boolContent, ref IGH_Component Component, ref GH_Document GrasshopperDocument, int index)
        {
            Component.Attributes.PerformLayout();
            int _togglePosX = (int)Component.Params.Input[index].Attributes.Pivot.X - 300;
            int _togglePosY = (int)Component.Params.Input[index].Attributes.Pivot.Y - 10;
            GH_BooleanToggle BooleanToggle = new GH_BooleanToggle();
            BooleanToggle.CreateAttributes();
            BooleanToggle.Attributes.Pivot = new System.Drawing.PointF(_togglePosX, _togglePosY);
            BooleanToggle.Attributes.ExpireLayout();
            BooleanToggle.Value = boolContent;

            // Added with undo recording off; the document must hold the toggle before the toggle
            // can act as a source.
            GrasshopperDocument.AddObject(BooleanToggle, false);
            Component.Params.Input[index].AddSource(BooleanToggle);
            // CollectData pulls the toggle's value into the input at once, so the current solve
            // can read it.
            Component.Params.Input[index].CollectData();
        }
    }
}
