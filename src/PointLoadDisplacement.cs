/*
 * Gathers six ground displacement values, three translations followed by three rotations, and
 * outputs them as one list in that order. RegisterInputParams turns a name table into six number
 * inputs, each with a persistent default of 0. SolveInstance exits with an error if the shared
 * EULA or license flag forbids use. Otherwise it passes every unwired input to a helper, reads all
 * six numbers and writes them to the single output. An input's index always equals its slot in the
 * output.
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
using System.Data;

namespace GH_SAFE
{
    public class PointLoadDisplacement : GH_Component
    {
        /// <summary>
        /// Reassigned on each solve and handed by reference to the helper, along with Component.
        /// </summary>
        GH_Document GrasshopperDocument;
        IGH_Component Component;
        public PointLoadDisplacement()
          : base("Ground Displacement Load", "GDL",
              "This is an array of six point load values",
              "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// This id ties saved definitions to this component, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("4f09265b-27ea-401e-8fea-4172d5201680"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return GH_SAFE.Properties.Resources.Ground_displacement_load;
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Places the component in the quinary section of its tab, with the obscure flag.
                return GH_Exposure.quinary | GH_Exposure.obscure;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Rows are name, nickname and description, read by the loop at positions 0, 1 and 2.
            // The row order sets the input indexes that SolveInstance reads.
            List<List<string>> inputData = new List<List<string>>()
            {
                new List<string>(){ "Translation X"                 , "U1", "Translation X (U1)"                },
                new List<string>(){ "Translation Y"                 , "U2", "Translation Y (U2)"                },
                new List<string>(){ "Translation Z"                 , "U3", "Translation Z (U3)"                },
                new List<string>(){ "Rotation About XX"             , "R1", "Rotation About XX (R1)"            },
                new List<string>(){ "Rotation About YY"             , "R2", "Rotation About YY (R2)"            },
                new List<string>(){ "Rotation About ZZ"             , "R3", "Rotation About ZZ (R3)"            }
            };

            // This list must be at least as long as inputData because both are read with the same
            // i. All entries are "double", so each input becomes a number parameter.
            List<string> inputType = new List<string>()
            {
                "double"                    ,
                "double"                    ,
                "double"                    ,
                "double"                    ,
                "double"                    ,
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
                    // The persistent 0 gives an unwired input a value, so its GetData read
                    // succeeds with 0.
                    pManager.AddNumberParameter(inputData[i][0], inputData[i][1], inputData[i][2], GH_ParamAccess.item);
                    ((Param_Number)pManager[i]).PersistentData.Append(new GH_Number(0));
                }
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Ground Displacement Load", "GDL", "This is an array of six point load values", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Either flag check ends this solve with an error message and no output.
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

            // Each input without a wire is passed to the helper with the text "0" and its index.
            // The component and document go by ref, so they must be set first, as they are above.
            if (Component.Params.Input[0].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 0); }
            if (Component.Params.Input[1].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 1); }
            if (Component.Params.Input[2].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 2); }
            if (Component.Params.Input[3].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 3); }
            if (Component.Params.Input[4].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 4); }
            if (Component.Params.Input[5].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 5); }

            // The -1 values are only placeholders. A failed read returns before any output is set.
            double U1 = -1;
            if (!DA.GetData(0, ref U1)) { return; }
            double U2 = -1;
            if (!DA.GetData(1, ref U2)) { return; }
            double U3 = -1;
            if (!DA.GetData(2, ref U3)) { return; }
            double R1 = -1;
            if (!DA.GetData(3, ref R1)) { return; }
            double R2 = -1;
            if (!DA.GetData(4, ref R2)) { return; }
            double R3 = -1;
            if (!DA.GetData(5, ref R3)) { return; }

            // Example: if U3 is wired to -0.01 and the others are unwired, the output is 0, 0,
            // -0.01, 0, 0, 0.
            double[] GroundDisplacement = new double[6];

            // setea valor del arreglo grounddisplacement
            GroundDisplacement[0] = U1;
            GroundDisplacement[1] = U2;
            GroundDisplacement[2] = U3;
            GroundDisplacement[3] = R1;
            GroundDisplacement[4] = R2;
            GroundDisplacement[5] = R3;

            // Output Paramater 
            DA.SetDataList(0, GroundDisplacement);
        }
    }
}
