/*
 * Adds a steel material to a CSI SAFE model from Grasshopper through the SAFEv1 API. SolveInstance
 * first stops on the EULA or free-licence flags. For every unconnected input except the model, it
 * calls a Herramientas.CapsulasDeAsistencia helper with a default value and that input's index. It
 * then requires the model input to be wired and reads all sixteen inputs by index. Only when
 * Execute is true does it set the present units, reject a name that already exists, and add the
 * material with its weight or mass, isotropic and steel properties. The two fields are refreshed
 * on every solve and passed by ref to the helpers.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using SAFEv1;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GH_SAFE
{
    /// <summary>
    /// Grasshopper component whose whole behaviour lives in SolveInstance; its sixteen inputs and
    /// two outputs are addressed by position, so registration order and the indices used in
    /// SolveInstance must stay in step.
    /// </summary>
    public class DefineSteelMaterial : GH_Component
    {
        /// <summary>
        /// Set from OnPingDocument at the start of each solve and passed by ref to every assistant
        /// helper call.
        /// </summary>
        private GH_Document GrasshopperDocument;
        /// <summary>
        /// Holds this component typed as IGH_Component, because a ref argument needs a variable of
        /// exactly the parameter type and this cannot be passed by ref.
        /// </summary>
        private IGH_Component Component;
        /// <summary>
        /// Initializes a new instance of the DefineSteelMaterial class.
        /// </summary>
        public DefineSteelMaterial()
          : base("Define Steel Material", "DSM",
              "Adds a new steel material property to the model",
              "CondorShell", "    Define")
        { }

        /// <summary>
        /// Gets the unique ID for this component.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Grasshopper identifies the component in saved definitions by this GUID, so changing
            // it breaks existing files that contain the component.
            get { return new Guid("8a45f9d4-4ca9-4f03-a55e-0abeeab6f9f0"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Define_steel_material;
            }
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Input positions 0 to 15 are read back by number in SolveInstance, so inserting or
            // reordering a parameter here means renumbering every GetData call and every
            // SourceCount check.
            pManager.AddBooleanParameter("Execute", "E", "Execute the operation", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI M", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Units", "U", "Units used to define the steel material property", GH_ParamAccess.item);
            pManager.AddTextParameter("Name Material", "NM", "Name of material property", GH_ParamAccess.item);
            pManager.AddTextParameter("Region", "Rg", "Description of material location", GH_ParamAccess.item);
            pManager.AddTextParameter("Standard", "STd", "Description of material standard", GH_ParamAccess.item);
            pManager.AddTextParameter("Grade", "Gr", "Description of material grade", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Weight or Mass", "W-M", "Choose between Weight or Mass", GH_ParamAccess.item);
            pManager.AddNumberParameter("Weight or Mass Value", "W-M v", "Weight or mass per unit volume", GH_ParamAccess.item);
            pManager.AddNumberParameter("Modulus of Elasticity", "E", "Modulus of elasticity", GH_ParamAccess.item);
            pManager.AddNumberParameter("Poisson Ratio", "U", "Poisson Ratio", GH_ParamAccess.item);
            pManager.AddNumberParameter("Coefficient of Thermal Expansion", "A", "Coefficient of Thermal Expansion", GH_ParamAccess.item);
            pManager.AddNumberParameter("Minimum Yield Stress Fy", "Fy", "Minimum Yield Stress Fy", GH_ParamAccess.item);
            pManager.AddNumberParameter("Minimum Tensile Strength Fu", "Fu", "Minimum Tensile Strength Fu", GH_ParamAccess.item);
            pManager.AddNumberParameter("Expected Yield Stress Fye", "Fye", "Expected Yield Stress Fye", GH_ParamAccess.item);
            pManager.AddNumberParameter("Expected Tensile Strength Fue", "E-Fu", "Expected Tensile Strength Fue", GH_ParamAccess.item);

            ((Param_Boolean)pManager[0]).PersistentData.Append(new GH_Boolean(false));
            ((Param_GenericObject)pManager[1]).PersistentData.Append(new GH_ObjectWrapper());
            ((Param_Integer)pManager[2]).PersistentData.Append(new GH_Integer(10));
            ((Param_String)pManager[3]).PersistentData.Append(new GH_String("This is a Test"));
            ((Param_String)pManager[4]).PersistentData.Append(new GH_String("This is a Test"));
            ((Param_String)pManager[5]).PersistentData.Append(new GH_String("This is a Test"));
            ((Param_String)pManager[6]).PersistentData.Append(new GH_String("This is a Test"));
            ((Param_Integer)pManager[7]).PersistentData.Append(new GH_Integer(10));
            ((Param_Number)pManager[8]).PersistentData.Append(new GH_Number(0));
            ((Param_Number)pManager[9]).PersistentData.Append(new GH_Number(0));
            ((Param_Number)pManager[10]).PersistentData.Append(new GH_Number(0));
            ((Param_Number)pManager[11]).PersistentData.Append(new GH_Number(0));
            ((Param_Number)pManager[12]).PersistentData.Append(new GH_Number(0));
            ((Param_Number)pManager[13]).PersistentData.Append(new GH_Number(0));
            ((Param_Number)pManager[14]).PersistentData.Append(new GH_Number(0));
            ((Param_Number)pManager[15]).PersistentData.Append(new GH_Number(0));
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Output 1 passes the same model object through, so further components can be chained
            // after this one.
            pManager.AddTextParameter("Material Property", "NM", "Name of the new steel material property created", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs, and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Both licence checks run before any helper call or model access; either one ends the
            // solve with an error and no outputs.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            else if (MyCategoryIcon.typeLicense == "free")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }

            //User Assistant
            Component = this;
            // Refreshed on every solve so the helpers receive the document that currently owns the
            // component.
            GrasshopperDocument = OnPingDocument();

            // SourceCount of zero means nothing is wired to that input; a wired input is left
            // untouched.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }
            if (Component.Params.Input[2].SourceCount == 0)
            {
                // These labels go to the helper for input 2, while the integer that input finally
                // delivers is cast straight to eUnits further down.
                List<string> strings = new List<string>() { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                Herramientas.CapsulasDeAsistencia.ParamList(strings, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }
            if (Component.Params.Input[3].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("steelMat1", ref Component, ref GrasshopperDocument, 3);
            }
            if (Component.Params.Input[4].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("United States", ref Component, ref GrasshopperDocument, 4);
            }
            if (Component.Params.Input[5].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("ASTM A992", ref Component, ref GrasshopperDocument, 5);
            }
            if (Component.Params.Input[6].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("Grade 50", ref Component, ref GrasshopperDocument, 6);
            }
            if (Component.Params.Input[7].SourceCount == 0)
            {
                // The integer that input 7 delivers is passed unchanged as the second argument of
                // SetWeightAndMass.
                List<string> strings = new List<string>() { "Weight per unit volume", "Mass per unit volume" };
                Herramientas.CapsulasDeAsistencia.ParamList(strings, 1, 0, ref Component, ref GrasshopperDocument, 7);
            }
            if (Component.Params.Input[8].SourceCount == 0)
            {
                // These default panel texts carry no unit; the model reads every numeric input in
                // whatever units SetPresentUnits has just been given from input 2.
                Herramientas.CapsulasDeAsistencia.ParamPanel("0.28356", ref Component, ref GrasshopperDocument, 8);
            }
            if (Component.Params.Input[9].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("29000000", ref Component, ref GrasshopperDocument, 9);
            }
            if (Component.Params.Input[10].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("0.3", ref Component, ref GrasshopperDocument, 10);
            }
            if (Component.Params.Input[11].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("6E-06", ref Component, ref GrasshopperDocument, 11);
            }
            if (Component.Params.Input[12].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("50000", ref Component, ref GrasshopperDocument, 12);
            }
            if (Component.Params.Input[13].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("65000", ref Component, ref GrasshopperDocument, 13);
            }
            if (Component.Params.Input[14].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("55000", ref Component, ref GrasshopperDocument, 14);
            }
            if (Component.Params.Input[15].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("71500", ref Component, ref GrasshopperDocument, 15);
            }

            // This check comes after the helper calls, so they still run while the model is
            // unwired; the solve then stops with a warning and no outputs.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }
            //User Assistant

            bool executeBool = false;
            // A false result from GetData, meaning no data or a failed conversion, ends the solve
            // silently with outputs unset; the -1 and empty-string starting values are only
            // placeholders.
            if (!DA.GetData(0, ref executeBool))
                return;

            // Its Value is later cast to cSapModel, so a wrapper holding any other type throws an
            // InvalidCastException at that cast.
            GH_ObjectWrapper cSIModel = null;
            if (!DA.GetData(1, ref cSIModel))
                return;

            int unitsInt = -1;
            if (!DA.GetData(2, ref unitsInt))
                return;

            string nameMaterial = "";
            if (!DA.GetData(3, ref nameMaterial))
                return;

            string region = "";
            if (!DA.GetData(4, ref region))
                return;

            string standard = "";
            if (!DA.GetData(5, ref standard))
                return;

            string grade = "";
            if (!DA.GetData(6, ref grade))
                return;

            int matWeightAndMassInt = -1;
            if (!DA.GetData(7, ref matWeightAndMassInt))
                return;

            double weightmassv = -1;
            if (!DA.GetData(8, ref weightmassv))
                return;

            double matElasticModulus = -1;
            if (!DA.GetData(9, ref matElasticModulus))
                return;

            double materialPoisson = -1;
            if (!DA.GetData(10, ref materialPoisson))
                return;

            double materialTempCoef = -1;
            if (!DA.GetData(11, ref materialTempCoef))
                return;

            double matSteelFy = -1;
            if (!DA.GetData(12, ref matSteelFy))
                return;

            double matSteelFu = -1;
            if (!DA.GetData(13, ref matSteelFu))
                return;

            double matSteelexpFye = -1;
            if (!DA.GetData(14, ref matSteelexpFye))
                return;

            double matSteelexpFu = -1;
            if (!DA.GetData(15, ref matSteelexpFu))
                return;

            // With Execute false nothing is sent to the model and both outputs stay empty, so
            // downstream components receive no data.
            if (executeBool)
            {
                cSapModel cSI = (cSapModel)cSIModel.Value;
                // C# casts any integer to an enum without a range check, so an out-of-range unit
                // number is not caught here.
                eUnits Units = (eUnits)unitsInt;

                int ret = 0;
                // Assigned with = first and combined with |= afterwards; the OR keeps a nonzero
                // result if any call fails but cannot tell which one failed.
                ret = cSI.SetPresentUnits(Units);

                int NumberNames = default(int);
                string[] MyName = new string[] { };

                // default(eMatType) is the enum member with value 0; the call fills NumberNames
                // and MyName with the existing material names it returns.
                ret |= cSI.PropMaterial.GetNameList(ref NumberNames, ref MyName, default(eMatType));
                // Array.IndexOf compares strings with Equals, which is ordinal and case-sensitive,
                // so "SteelMat1" and "steelMat1" are not treated as duplicates.
                var SearchIndex = Array.IndexOf(MyName, nameMaterial);

                // For a duplicate name, the code only warns and adds nothing, yet it still falls
                // through to set both outputs with that existing name and the model.
                if (SearchIndex != -1)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Duplicate material name " + nameMaterial);
                }
                else
                {
                    var MyType = eMatType.Steel;
                    // The name is passed by ref, so whatever value the call leaves in nameMaterial
                    // is used by the three property calls below and sent to output 0.
                    ret |= cSI.PropMaterial.AddMaterial(ref nameMaterial, MyType, region, standard, grade, nameMaterial);
                    ret |= cSI.PropMaterial.SetWeightAndMass(nameMaterial, matWeightAndMassInt, weightmassv, 0);
                    // Sets the modulus of elasticity, Poisson ratio and thermal coefficient from
                    // inputs 9 to 11.
                    ret |= cSI.PropMaterial.SetMPIsotropic(nameMaterial, matElasticModulus, materialPoisson,
                          materialTempCoef, 0);
                    // Fy, Fu, expected Fye and expected Fue come from inputs 12 to 15; every later
                    // argument is passed as 0.
                    ret |= cSI.PropMaterial.SetOSteel_1(nameMaterial, matSteelFy, matSteelFu, matSteelexpFye,
                          matSteelexpFu, 0, 0, 0, 0, 0, 0, 0);
                    // ret gathers the codes of the unit change and every material call, so a
                    // failure in any of them is reported.
                    if (ret != 0)
                    {
                        // Returning here leaves both outputs unset, and the API calls already made
                        // are not undone, so a partly defined material can remain in the model.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                        return;
                    }
                }
                // Output 0 carries the name as left by AddMaterial, and output 1 carries the same
                // model instance that was received.
                DA.SetData(0, nameMaterial);
                DA.SetData(1, cSI);
            }
        }
    }
}
