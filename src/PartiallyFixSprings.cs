/*
 * Collects six numbers, one for each partial fixity spring at a frame end (axial, two shears,
 * torsion, two moments), and outputs them as one list in that fixed order. RegisterInputParams
 * builds six number inputs from a name table, and each one gets a persistent default of 0.
 * SolveInstance stops with an error unless the shared EULA and license flags allow use. It then
 * calls a helper for every unwired input, reads the six values and writes them out. Input index k
 * always lands in output slot k.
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
    public class PartiallyFixSprings : GH_Component
    {
        /// <summary>
        /// Set to the owning document on every solve. It is passed by reference to the helper
        /// together with Component, so both are assigned before any helper call.
        /// </summary>
        GH_Document GrasshopperDocument;
        IGH_Component Component;
        public PartiallyFixSprings()
          : base("Frame Partial Fixity Springs", "FPFS",
              "List of six values indicating the i end or j end partial fixity springs for the frame object",
              "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// Grasshopper uses this id to match saved definitions to this component, so it must stay
        /// the same across builds.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("78fd4c54-bd60-4e98-be6d-87017735c3c0"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return GH_SAFE.Properties.Resources.Frame_partial_fixity_springs;
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Places the component in the secondary section of its tab, with the obscure flag
                // added on top.
                return GH_Exposure.secondary | GH_Exposure.obscure;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each row holds the name, nickname and description, which the loop reads as indexes
            // 0, 1 and 2. Row order fixes input indexes 0 to 5, and SolveInstance and the output
            // slots both depend on that order.
            List<List<string>> inputData = new List<List<string>>()
            {
                  new List<string>(){ "Axial Load"                 , "AL", "Axial load (U1 partial fixity)"                },
                  new List<string>(){ "Shear Force 2 (Major)"      , "SF-2", "Shear force 2 (Major) (U2 partial fixity)"   },
                  new List<string>(){ "Shear_Force 3 (Minor)"         , "SF-3", "Shear force 3 (Minor) (U3 partial fixity)"      },
                  new List<string>(){ "Torsion"                    , "T", "Torsion (R1 partial fixity)"                    },
                  new List<string>(){ "Moment 22 (Minor)"          , "M-22", "Moment 22 (Minor) (R2 partial fixity)"       },
                  new List<string>(){ "Moment 33 (Major)"          , "M-33", "Moment 33 (Major) (R3 partial fixity)"       }
            };

            // This list is indexed by the same i as inputData, so it needs at least as many
            // entries. Every entry here is "double", so all six inputs take the number branch.
            List<string> inputType = new List<string>()
            {
                  "double"                    ,
                  "double"                       ,
                  "double"                  ,
                  "double"                     ,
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
                    // Item access gives one number per solve. The persistent 0 means an unwired
                    // input still yields 0, so GetData does not fail on it.
                    pManager.AddNumberParameter(inputData[i][0], inputData[i][1], inputData[i][2], GH_ParamAccess.item);
                    ((Param_Number)pManager[i]).PersistentData.Append(new GH_Number(0));
                }
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Frame Partial Fixity Spring", "FPFS", "List of six values indicating the i-end or j end partial fixity springs for the frame object", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Both checks compare shared static strings. Either match ends the solve with an error
            // message and no output.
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

            // For each input with no wire, the helper receives the text "0", this component, the
            // document and that input's index. Component and GrasshopperDocument go by ref, which
            // is why they are assigned just above.
            if (Component.Params.Input[0].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 0); }
            if (Component.Params.Input[1].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 1); }
            if (Component.Params.Input[2].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 2); }
            if (Component.Params.Input[3].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 3); }
            if (Component.Params.Input[4].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 4); }
            if (Component.Params.Input[5].SourceCount == 0) { CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 5); }

            // The -1 starting values are overwritten when GetData succeeds. If any read fails, the
            // method returns before output, so -1 never reaches the list.
            double AL = -1;
            if (!DA.GetData(0, ref AL)) { return; }
            double SF_2 = -1;
            if (!DA.GetData(1, ref SF_2)) { return; }
            double SF_3 = -1;
            if (!DA.GetData(2, ref SF_3)) { return; }
            double T = -1;
            if (!DA.GetData(3, ref T)) { return; }
            double M_22 = -1;
            if (!DA.GetData(4, ref M_22)) { return; }
            double M_33 = -1;
            if (!DA.GetData(5, ref M_33)) { return; }

            // Example: with AL wired to 5 and the rest left at their defaults, the output is 5, 0,
            // 0, 0, 0, 0.
            double[] Partial_Fixity_Spring = new double[6];
            // setea valor del arreglo Partial_Fixity_Spring
            Partial_Fixity_Spring[0] = AL;
            Partial_Fixity_Spring[1] = SF_2;
            Partial_Fixity_Spring[2] = SF_3;
            Partial_Fixity_Spring[3] = T;
            Partial_Fixity_Spring[4] = M_22;
            Partial_Fixity_Spring[5] = M_33;

            // Output Paramater 
            DA.SetDataList(0, Partial_Fixity_Spring);
        }
    }
}
