/*
 * Grasshopper component that sets the present units of a model object received on its generic
 * input and then defines a named point spring property with a chosen option and stiffness array.
 * Inputs are registered from parallel name and type tables. On each solve, CapsulasDeAsistencia
 * helpers are called for the unwired Execute, Units, Spring Name and Spring Option inputs. The
 * model is edited only when the model input is wired and Execute is true. The component outputs
 * the spring name and the same model instance for chaining, and it checks only the EULA flag, not
 * the license flag.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;

using Grasshopper;
using SAFEv1;
using Grasshopper.Kernel.Types;
using Herramientas;
using Grasshopper.Kernel.Parameters;

namespace GH_SAFE
{
    public class DefinePointSpringProperty : GH_Component
    {
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        public DefinePointSpringProperty()
          : base("Define Point Spring", "DPS",
              "Define spring property",
              "CondorShell", "    Define")
        {
        }

        public override Guid ComponentGuid => new Guid("9e0ab6e7-1284-4557-b619-c0f3f2974408");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.Define_point_spring;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

			// Row order fixes the input index read in SolveInstance: 0 Execute, 1 model, 2 units,
			// 3 name, 4 option, 5 stiffness.
			List<List<string>> _names = new List<List<string>>
			{
				new List<string>{"Execute","SSS","Execute the operation"},
				new List<string>{"CSI Model","CSI","CSI Safe model attached to Grasshopper"},
				new List<string>{"Units","U","Units to define the spring property"},
				new List<string>{"Spring Name","S","Name of spring"},
				new List<string>{"Spring Option","SO","The spring stiffness option, either 1 (User specified/ Link properties) or 2 (Based on soil profile and footings)"},
				new List<string>{"Spring Stiffness","k","An array of six spring stiffness values"}
			};
			// Units and Spring Option use the int branch with a persistent default of 10, and
			// stiffness uses the list branch with a single persistent 0.
			List<string> _Type = new List<string> { "bool", "generic", "int", "string", "int", "List<double>" };

			for (int i = 0; i < _names.Count; i++)
			{
				if (_Type [i] == "bool")
				{
					pManager.AddBooleanParameter (_names [i][0], _names [i][1], _names [i][2], GH_ParamAccess.item);
					var param = (Param_Boolean)pManager [i];
					param.PersistentData.Append (new GH_Boolean (true));
				}
				else if (_Type [i] == "generic")
				{
					pManager.AddGenericParameter (_names [i][0], _names [i][1], _names [i][2], GH_ParamAccess.item);
					var param = (Param_GenericObject)pManager [i];
					param.PersistentData.Append (new GH_ObjectWrapper ());
				}
				else if (_Type [i] == "int")
				{
					pManager.AddIntegerParameter (_names [i][0], _names [i][1], _names [i][2], GH_ParamAccess.item);
					var param = (Param_Integer)pManager [i];
					param.PersistentData.Append (new GH_Integer (10));
				}
				else if (_Type [i] == "string")
				{
					pManager.AddTextParameter (_names [i][0], _names [i][1], _names [i][2], GH_ParamAccess.item);
					var param = (Param_String)pManager [i];
					param.PersistentData.Append (new GH_String ("This is a Test"));
				}

				else if (_Type [i] == "double")
				{
					pManager.AddNumberParameter (_names [i][0], _names [i][1], _names [i][2], GH_ParamAccess.item);
					var param = (Param_Number)pManager [i];
					param.PersistentData.Append (new GH_Number (0));
				}
				else if (_Type [i] == "List<double>")
				{
					// List access gathers every incoming number; with no wire, the persistent
					// default makes SpringStiffness equal to {0}, a single value instead of the
					// six the description names.
					pManager.AddNumberParameter (_names [i][0], _names [i][1], _names [i][2], GH_ParamAccess.list);
					var param = (Param_Number)pManager [i];
					param.PersistentData.Append (new GH_Number (0));

				}
			}
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Spring Name", "S", "Name of the new spring section created", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (MyCategoryIcon.typeEULA == "no") {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
            } else {
    
            Component = this;
            GrasshopperDocument = OnPingDocument();
            // Unwired inputs 0, 2, 3 and 4 each get a helper call on every solve, with the
            // component and document passed by ref along with the input index.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);

            }
            if (Component.Params.Input[2].SourceCount == 0)
            {
                // These labels go to the list helper for the unwired Units input, and the integer
                // later read from input 2 is cast straight to eUnits, so the list must emit values
                // that match eUnits members.
                List<string> Names = new List<string> { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                CapsulasDeAsistencia.ParamList(Names, 1, 0, ref Component, ref GrasshopperDocument, 2);

            }
            if (Component.Params.Input[3].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("pointSpring1", ref Component, ref GrasshopperDocument, 3);
            }
            if (Component.Params.Input[4].SourceCount == 0)
            {
                // According to the input description, these two labels stand for spring option 1
                // and spring option 2.
                List<string> OptionNames = new List<string> { "User Specified", "Based on Soil" };
                CapsulasDeAsistencia.ParamList(OptionNames, 1, 0, ref Component, ref GrasshopperDocument, 4);
            }
            // As with the group component, the model input is tested by SourceCount because its
            // empty persistent wrapper would satisfy GetData.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
            }
            else
            {
                bool Execute = false;
                if (!DA.GetData(0, ref Execute)) { return; }
                GH_ObjectWrapper CSIModel = null;
                if (!DA.GetData(1, ref CSIModel)) { return; }
                int Units = -1;
                if (!DA.GetData(2, ref Units)) { return; }
                string springName = "";
                if (!DA.GetData(3, ref springName)) { return; };
                int springOption = -1;
                if (!DA.GetData(4, ref springOption)) { return; }
                List<double> SpringStiffness = new List<double>();
                // Any failed read returns before the model is touched, leaving both outputs empty.
                if (!DA.GetDataList(5, SpringStiffness)) { return; }



                if (Execute == true)
                {
                    int ret = 0;
                    // The cast does no range check, so the integer received from input 2 is passed
                    // to SetPresentUnits as it stands.
                    eUnits eSelectedUnits = (eUnits)Units;
                    cSapModel SapModel = (cSapModel)CSIModel.Value;
                    double[] k = SpringStiffness.ToArray();
                    // Units are set before the spring is written so the stiffness values are taken
                    // in those units; this return code is overwritten by the next call and never
                    // checked.
                    ret = SapModel.SetPresentUnits(eSelectedUnits);

                    // k is passed by ref as the API signature requires, and the remaining
                    // arguments are fixed empty strings and zeros; only this call's ret decides
                    // between the error and the outputs.
                    ret = SapModel.PropPointSpring.SetPointSpringProp(springName, springOption, ref k, "", "", "", 0, 0, "", "");
                    if (ret != 0)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                    }
                    else
                    {
                        // Output 0 repeats the input name rather than reading it back from the
                        // model.
                        DA.SetData(0, springName);
                        DA.SetData(1, SapModel);
                    }
                }
                }
            }    
        }
    }
}
