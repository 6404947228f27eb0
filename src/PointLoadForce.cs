/*
 * Packs six point load values, forces along global X, Y and Z followed by moments about them, into
 * a single output list in that order. RegisterInputParams creates six number inputs from a name
 * table and gives each a persistent 0. SolveInstance rejects the run with an error if the shared
 * EULA or license flag disallows it. It then hands every unwired input to a helper, reads the six
 * numbers and outputs them. Input k becomes output slot k.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using System.Drawing;
using Herramientas;
using GH_SAFE;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace GH_SAFE
{
    public class PointLoadForce : GH_Component
    {
        /// <summary>
        /// Set during each solve and passed by reference, with Component, to the helper.
        /// </summary>
        GH_Document GrasshopperDocument;
        IGH_Component Component;
        public PointLoadForce()
          : base("Point Force Load", "PFL",
              "This is an array of six point load values",
              "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// Keeps this component matched to saved definitions, so it must never change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("5370b937-ffbf-4d4c-85d8-8b8cd4e7e6f8"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return GH_SAFE.Properties.Resources.Simple_Copy;
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Puts the component in the quinary section of its tab, with the obscure flag
                // added.
                return GH_Exposure.quinary | GH_Exposure.obscure;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each row supplies name, nickname and description at positions 0, 1 and 2. Row order
            // fixes indexes 0 to 5 for F1 through M3.
            List<List<string>> inputData = new List<List<string>>()
            {
                  new List<string>(){ "Force Global X"             , "F1", "Force Global X (F1)"               },
                  new List<string>(){ "Force Global Y"             , "F2", "Force Global Y (F2)"               },
                  new List<string>(){ "Force Global Z"             , "F3", "Force Global Z (F3)"               },
                  new List<string>(){ "Moment Global XX"           , "M1", "Moment Global XX (M1)"             },
                  new List<string>(){ "Moment Global YY"           , "M2", "Moment Global YY (M2)"             },
                  new List<string>(){ "Moment Global ZZ"           , "M3", "Moment Global ZZ (M3)"             }
            };

            // Read with the same index as inputData, so it must have at least as many entries.
            // Every entry is "double", so only the number branch runs.
            List<string> inputType = new List<string>()
            {
                  "double"                       ,
                  "double"                       ,
                  "double"                       ,
                  "double"                       ,
                  "double"                       ,
                  "double"                       
            };

            for (int i = 0; i < inputData.Count; i++)
            {
                if (inputType[i] == "bool")
                {
                    pManager.AddBooleanParameter(inputData[i][0], inputData[i][1], inputData[i][2], GH_ParamAccess.item);
                    ((Param_Boolean)pManager[i]).PersistentData.Append(new GH_Boolean(true));

                }
                else if (inputType[i] == "double")
                {
                    // A persistent 0 lets an unconnected input still return a value from GetData.
                    pManager.AddNumberParameter(inputData[i][0], inputData[i][1], inputData[i][2], GH_ParamAccess.item);
                    ((Param_Number)pManager[i]).PersistentData.Append(new GH_Number(0));
                }
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Point Force Load", "PFL", "This is an array of six point load values", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A match on either shared flag stops the solve with an error and leaves the output
            // empty.
            if (MyCategoryIcon.typeEULA == "no")
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            //Verificación superion si la licencia está activa
            else if (MyCategoryIcon.typeLicense == "free")
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }
            else { }

            Component = this;
            GrasshopperDocument = this.OnPingDocument();

            // Unwired inputs are passed one by one to the helper with the text "0" and their
            // index. Component and GrasshopperDocument are by-ref arguments, so they are assigned
            // beforehand.
            if (Component.Params.Input[0].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 0); }
            if (Component.Params.Input[1].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 1); }
            if (Component.Params.Input[2].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 2); }
            if (Component.Params.Input[3].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 3); }
            if (Component.Params.Input[4].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 4); }
            if (Component.Params.Input[5].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 5); }

            // -1 is only a starting value. Any failed read returns before output, so it never
            // appears in the list.
            double F1 = -1;
            if (!DA.GetData(0, ref F1)) { return; }
            double F2 = -1;
            if (!DA.GetData(1, ref F2)) { return; }
            double F3 = -1;
            if (!DA.GetData(2, ref F3)) { return; }
            double M1 = -1;
            if (!DA.GetData(3, ref M1)) { return; }
            double M2 = -1;
            if (!DA.GetData(4, ref M2)) { return; }
            double M3 = -1;
            if (!DA.GetData(5, ref M3)) { return; }


            // Example: F3 wired to -10 and M1 wired to 2, with the rest at defaults, gives 0, 0,
            // -10, 2, 0, 0.
            double[] PointLoad = new double[6];
            // setea valor del arreglo pointload
            PointLoad[0] = F1;
            PointLoad[1] = F2;
            PointLoad[2] = F3;
            PointLoad[3] = M1;
            PointLoad[4] = M2;
            PointLoad[5] = M3;

            // Output Paramater 
            DA.SetDataList(0, PointLoad);

        }
    }
}
