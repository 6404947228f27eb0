/*
 * Builds a six-entry restraint list from six boolean inputs, three translations (U1 to U3)
 * followed by three rotations (R1 to R3), where true marks a restrained direction.
 * RegisterInputParams walks a name table and a type table and registers each input by its type
 * string. Every type here is "bool", so each input is a boolean that defaults to false.
 * SolveInstance exits with an error if the shared EULA or license flag blocks use. It then calls a
 * helper for each unwired input, reads the six flags and outputs them in input order.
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
    public class RestraintValue : GH_Component
    {
        /// <summary>
        /// Refreshed on every solve and passed by reference with Component to the boolean helper.
        /// </summary>
        GH_Document GrasshopperDocument;
        IGH_Component Component;
        public RestraintValue()
          : base("General Restraint", "GR",
              "General Restraint",
              "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// Saved definitions link to this component through this id, so it must not change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("535277bd-1989-4f52-9dfa-a080c7805f92"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return GH_SAFE.Properties.Resources.General_restraint;
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary | GH_Exposure.obscure;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Rows give name, nickname and description at positions 0, 1 and 2. Their order sets
            // input indexes 0 to 5, which match the output order and the order used by Pin and
            // Roller.
            List<List<string>> inputData = new List<List<string>>()
            {
                new List<string>(){ "Translation X"                 , "U1", "Translation X (U1)"                },
                new List<string>(){ "Translation Y"                 , "U2", "Translation Y (U2)"                },
                new List<string>(){ "Translation Z"                 , "U3", "Translation Z (U3)"                },
                new List<string>(){ "Rotation About X"             , "R1", "Rotation About X (R1)"            },
                new List<string>(){ "Rotation About Y"             , "R2", "Rotation About Y (R2)"            },
                new List<string>(){ "Rotation About Z"             , "R3", "Rotation About Z (R3)"            }
            };

            // This list is indexed by the same i as inputData, so it needs at least six entries.
            // Changing an entry changes which branch registers that input.
            List<string> inputType = new List<string>()
            {
                "bool"                    ,
                "bool"                    ,
                "bool"                   ,
                "bool"                    ,
                "bool"                   ,
                "bool"                   
             };

            // Each type string selects a parameter kind with its own persistent default. With
            // every entry set to "bool", only the first branch runs here.
            for (int i = 0; i < inputData.Count; i++)
            {
                if (inputType[i] == "bool")
                {
                    // Item access with a persistent false means an unwired input reads as
                    // unrestrained, not as a failed read.
                    pManager.AddBooleanParameter(inputData[i][0], inputData[i][1], inputData[i][2], GH_ParamAccess.item);
                    ((Param_Boolean)pManager[i]).PersistentData.Append(new GH_Boolean(false));

                }
                else if (inputType[i] == "generic")
                {
                    pManager.AddGenericParameter(inputData[i][0], inputData[i][1], inputData[i][2], GH_ParamAccess.item);
                    ((Param_GenericObject)pManager[i]).PersistentData.Append(new GH_ObjectWrapper());
                }
                else if (inputType[i] == "int")
                {
                    pManager.AddIntegerParameter(inputData[i][0], inputData[i][1], inputData[i][2], GH_ParamAccess.item);
                    ((Param_Integer)pManager[i]).PersistentData.Append(new GH_Integer(10));
                }
                else if (inputType[i] == "string")
                {
                    pManager.AddTextParameter(inputData[i][0], inputData[i][1], inputData[i][2], GH_ParamAccess.item);
                    ((Param_String)pManager[i]).PersistentData.Append(new GH_String("This is a Test"));
                }
                else if (inputType[i] == "double")
                {
                    pManager.AddNumberParameter(inputData[i][0], inputData[i][1], inputData[i][2], GH_ParamAccess.item);
                    ((Param_Number)pManager[i]).PersistentData.Append(new GH_Number(0));
                }
                else if (inputType[i] == "List<double>")
                {
                    // This branch differs from "double" only by registering list access, so a
                    // parameter of this kind could accept several numbers.
                    pManager.AddNumberParameter(inputData[i][0], inputData[i][1], inputData[i][2], GH_ParamAccess.list);
                    ((Param_Number)pManager[i]).PersistentData.Append(new GH_Number(0));
                }
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBooleanParameter("Restraint", "R", "Restraint", GH_ParamAccess.list);
        }

        /// <summary>
        /// The EULA check runs first, so a user who has not accepted it sees that message even on
        /// the free license.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Verificación si usuario acepto el EULA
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

            // For each input with no wire, the helper gets false, this component, the document and
            // the input index. Both references are set just above because they are passed by ref.
            if (Component.Params.Input[0].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
            if (Component.Params.Input[1].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 1); }
            if (Component.Params.Input[2].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 2); }
            if (Component.Params.Input[3].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 3); }
            if (Component.Params.Input[4].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 4); }
            if (Component.Params.Input[5].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 5); }

            // The false starting values are overwritten on success. If any read fails, the method
            // returns with no output.
            bool U1 = false;
            if (!DA.GetData(0, ref U1)) { return; }
            bool U2 = false;
            if (!DA.GetData(1, ref U2)) { return; }
            bool U3 = false;
            if (!DA.GetData(2, ref U3)) { return; }
            bool R1 = false;
            if (!DA.GetData(3, ref R1)) { return; }
            bool R2 = false;
            if (!DA.GetData(4, ref R2)) { return; }
            bool R3 = false;
            if (!DA.GetData(5, ref R3)) { return; }

            // Example: setting only U1, U2 and U3 to true gives true, true, true, false, false,
            // false, the same list Pin outputs.
            bool[] Restraint = new bool[]
            {
                    U1,
                    U2,
                    U3,
                    R1,
                    R2,
                    R3
            };
            // The output is registered with list access, so the six flags are emitted as one list.
            DA.SetDataList(0, Restraint);
        }
    }
}
