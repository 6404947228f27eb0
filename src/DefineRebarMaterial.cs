/*
 * Defines a Grasshopper component that adds a rebar material to a connected CSI SAFE model and
 * returns its name along with the model. RegisterInputParams declares sixteen inputs, each with a
 * persistent default value. On every solve, SolveInstance first checks the license state. It then
 * calls Herramientas helpers for each unconnected input except the model. Once a model is wired
 * and Execute is true, it reads all inputs, sets the model's units and rejects duplicate names.
 * Finally it calls the PropMaterial setters in a fixed order and reports an error if any return
 * code is non-zero.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Herramientas;
using Rhino.Geometry;
using SAFEv1;

namespace GH_SAFE
{
  /// <summary>
  /// Reads its inputs by position, so the index order in RegisterInputParams must match the
  /// DA.GetData and Params.Input indexes used in SolveInstance.
  /// </summary>
  public class DefineRebarMaterial : GH_Component
  {
    /// <summary>
    /// Both fields are reassigned at the start of each solve and passed by ref to the Herramientas
    /// helpers, which receive the component, its document and an input index.
    /// </summary>
    Grasshopper.Kernel.GH_Document GrasshopperDocument;
    Grasshopper.Kernel.IGH_Component Component;
      /// <summary>
      /// Initializes a new instance of the DefineRebarMaterial class.
      /// </summary>
      public DefineRebarMaterial()
        : base("Define Rebar Material", "DRM",
            "Adds a new mild reinforcement bar (rebar) material property to the model",
            "CondorShell", "    Define")
      {
      }
      /// <summary>
      /// Grasshopper matches saved definitions to this class by this value, so it must stay fixed
      /// once files using the component exist.
      /// </summary>
      public override Guid ComponentGuid
      {
        get { return new Guid("dda64e62-73ed-413f-b07d-5ca745bda75f"); }
      }
      protected override System.Drawing.Bitmap Icon
      {
        get
        {
          return Properties.Resources.Define_rebar_material;
        }
      }

      public override GH_Exposure Exposure => GH_Exposure.primary;

      protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
      {
        pManager.AddBooleanParameter("Execute", "E", "Execute the operation", GH_ParamAccess.item);
        pManager.AddGenericParameter("CSI Model", "CSI M", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        pManager.AddIntegerParameter("Units", "U", "Units used to define the mild reinforcement bar (rebar) material property", GH_ParamAccess.item);
        pManager.AddTextParameter("Name Material", "NM", "Name of material property", GH_ParamAccess.item);
        pManager.AddTextParameter("Region", "Rg", "Description of material location", GH_ParamAccess.item);
        pManager.AddTextParameter("Standard", "STd", "Description of material standard", GH_ParamAccess.item);
        pManager.AddTextParameter("Grade", "Gr", "Description of material grade", GH_ParamAccess.item);
        pManager.AddIntegerParameter("Weight or Mass", "W-M", "Choose between Weight or Mass", GH_ParamAccess.item);
        pManager.AddNumberParameter("Weight or Mass Value", "W-M v", "Weight or mass per unit volume", GH_ParamAccess.item);
        pManager.AddNumberParameter("Modulus of Elasticity", "E", "Modulus of elasticity", GH_ParamAccess.item);
        pManager.AddNumberParameter("Poisson Ratio", "U", "Poisson Ratio", GH_ParamAccess.item);
        pManager.AddNumberParameter("Coefficient of Thermal Expansion", "A", "Coefficient of Thermal Expansion", GH_ParamAccess.item);
        pManager.AddNumberParameter("Minimun Yield Stress Fy", "Fy", "Minimun Yield Stress Fy", GH_ParamAccess.item);
        pManager.AddNumberParameter("Minimum Tensile Strength Fu", "Fu", "Minimum Tensile Strength Fu", GH_ParamAccess.item);
        pManager.AddNumberParameter("Expected Yield Stress Fye", "Fye", "Expected Yield Stress Fye", GH_ParamAccess.item);
        pManager.AddNumberParameter("Expected Tensile Strength Fue", "E-Fu", "Expected Tensile Strength Fue", GH_ParamAccess.item);

        // Each cast relies on the parameter type added at the same index above; reordering the Add
        // calls without updating these casts throws InvalidCastException at registration. The
        // appended persistent values let every input supply data when nothing is wired, so the
        // GetData calls below do not fail on an empty input.
        Grasshopper.Kernel.Parameters.Param_Boolean Param_0 = (Grasshopper.Kernel.Parameters.Param_Boolean)pManager[0];
        Param_0.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(false));
        Grasshopper.Kernel.Parameters.Param_GenericObject Param_1 = (Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[1];
        Param_1.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
        Grasshopper.Kernel.Parameters.Param_Integer Param_2 = (Grasshopper.Kernel.Parameters.Param_Integer)pManager[2];
        Param_2.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
        Grasshopper.Kernel.Parameters.Param_String Param_3 = (Grasshopper.Kernel.Parameters.Param_String)pManager[3];
        Param_3.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
        Grasshopper.Kernel.Parameters.Param_String Param_4 = (Grasshopper.Kernel.Parameters.Param_String)pManager[4];
        Param_4.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
        Grasshopper.Kernel.Parameters.Param_String Param_5 = (Grasshopper.Kernel.Parameters.Param_String)pManager[5];
        Param_5.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
        Grasshopper.Kernel.Parameters.Param_String Param_6 = (Grasshopper.Kernel.Parameters.Param_String)pManager[6];
        Param_6.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
        Grasshopper.Kernel.Parameters.Param_Integer Param_7 = (Grasshopper.Kernel.Parameters.Param_Integer)pManager[7];
        Param_7.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
        Grasshopper.Kernel.Parameters.Param_Number Param_8 = (Grasshopper.Kernel.Parameters.Param_Number)pManager[8];
        Param_8.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
        Grasshopper.Kernel.Parameters.Param_Number Param_9 = (Grasshopper.Kernel.Parameters.Param_Number)pManager[9];
        Param_9.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
        Grasshopper.Kernel.Parameters.Param_Number Param_10 = (Grasshopper.Kernel.Parameters.Param_Number)pManager[10];
        Param_10.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
        Grasshopper.Kernel.Parameters.Param_Number Param_11 = (Grasshopper.Kernel.Parameters.Param_Number)pManager[11];
        Param_11.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
        Grasshopper.Kernel.Parameters.Param_Number Param_12 = (Grasshopper.Kernel.Parameters.Param_Number)pManager[12];
        Param_12.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
        Grasshopper.Kernel.Parameters.Param_Number Param_13 = (Grasshopper.Kernel.Parameters.Param_Number)pManager[13];
        Param_13.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
        Grasshopper.Kernel.Parameters.Param_Number Param_14 = (Grasshopper.Kernel.Parameters.Param_Number)pManager[14];
        Param_14.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
        Grasshopper.Kernel.Parameters.Param_Number Param_15 = (Grasshopper.Kernel.Parameters.Param_Number)pManager[15];
        Param_15.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
      }

      protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
      {
        // Output 0 receives the material name after AddMaterial, and output 1 receives the same
        // model object that came in, so further model components can be chained after this one.
        pManager.AddTextParameter("Material Property", "NM", "Name of the new mild reinforcement bar (rebar) material property created", GH_ParamAccess.item);
        pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
      }

      protected override void SolveInstance(IGH_DataAccess DA)
      {
        // Both license checks return before any parameter is touched, so in those states no helper
        // objects are created and the outputs stay empty.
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
        else
        {

          // OnPingDocument returns the document that owns this component; the helpers below need
          // it along with the component and the target input index.
          Component = this;
          GrasshopperDocument = OnPingDocument();
          // Each block runs only while its input has no wired source, handing the helper a default
          // text or list for that input index. Once a source is present, later solves skip the
          // block. The value list at input 2 is read as an integer and cast to eUnits, so its
          // entry order decides which unit system each position selects.
          if (Component.Params.Input[0].SourceCount == 0)
          {
            Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
          }
          if (Component.Params.Input[2].SourceCount == 0)
          {
            List<string> unitNames = new List<string>() { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C"};
            Herramientas.CapsulasDeAsistencia.ParamList(unitNames, 1, 0, ref Component, ref GrasshopperDocument, 2);
          }
          if (Component.Params.Input[3].SourceCount == 0)
          {
            Herramientas.CapsulasDeAsistencia.ParamPanel("rebarMaterial1", ref Component, ref GrasshopperDocument, 3);
          }
          if (Component.Params.Input[4].SourceCount == 0)
          {
            Herramientas.CapsulasDeAsistencia.ParamPanel("United States", ref Component, ref GrasshopperDocument, 4);
          }
          if (Component.Params.Input[5].SourceCount == 0)
          {
            Herramientas.CapsulasDeAsistencia.ParamPanel("ASTM A615", ref Component, ref GrasshopperDocument, 5);
          }
          if (Component.Params.Input[6].SourceCount == 0)
          {
            Herramientas.CapsulasDeAsistencia.ParamPanel("Grade 60", ref Component, ref GrasshopperDocument, 6);
          }
          if (Component.Params.Input[7].SourceCount == 0)
          {
            // Position in this list becomes the integer passed as the second argument of
            // SetWeightAndMass below.
            List<string> weightOrMassNames = new List<string>() { "Weight per unit volume", "Mass per unit volume"};
            Herramientas.CapsulasDeAsistencia.ParamList(weightOrMassNames, 1, 0, ref Component, ref GrasshopperDocument, 7);
          }
          if (Component.Params.Input[8].SourceCount == 0)
          {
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
            Herramientas.CapsulasDeAsistencia.ParamPanel("60000", ref Component, ref GrasshopperDocument, 12);
          }
          if (Component.Params.Input[13].SourceCount == 0)
          {
            Herramientas.CapsulasDeAsistencia.ParamPanel("90000", ref Component, ref GrasshopperDocument, 13);
          }
          if (Component.Params.Input[14].SourceCount == 0)
          {
            Herramientas.CapsulasDeAsistencia.ParamPanel("66000", ref Component, ref GrasshopperDocument, 14);
          }
          if (Component.Params.Input[15].SourceCount == 0)
          {
            Herramientas.CapsulasDeAsistencia.ParamPanel("99000", ref Component, ref GrasshopperDocument, 15);
          }
          // The helper blocks above run even when no model is connected; only the read-and-write
          // work is blocked here, with a warning instead of an error.
          if (Component.Params.Input[1].SourceCount == 0)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
          }
          else
          {
            bool execute = false;
            // Each GetData returns false when its input yields no usable item. The method then
            // ends without setting outputs, which leaves a downstream chain empty for that solve.
            if (!DA.GetData(0, ref execute)) { return; }
            Grasshopper.Kernel.Types.GH_ObjectWrapper modelWrapper = null;
            if (!DA.GetData(1, ref modelWrapper)) { return; }
            int units = -1;
            if (!DA.GetData(2, ref units)) { return; }
            string name = "";
            if (!DA.GetData(3, ref name)) { return; }
            string region = "";
            if (!DA.GetData(4, ref region)) { return; }
            string standard = "";
            if (!DA.GetData(5, ref standard)) { return; }
            string grade = "";
            if (!DA.GetData(6, ref grade)) { return; }
            int weightOrMass = -1;
            if (!DA.GetData(7, ref weightOrMass)) { return; }
            double weightValue = -1;
            if (!DA.GetData(8, ref weightValue)) { return; }
            double E = -1;
            if (!DA.GetData(9, ref E)) { return; }
            double U = -1;
            if (!DA.GetData(10, ref U)) { return; }
            double A = -1;
            if (!DA.GetData(11, ref A)) { return; }
            double Fy = -1;
            if (!DA.GetData(12, ref Fy)) { return; }
            double Fu = -1;
            if (!DA.GetData(13, ref Fu)) { return; }
            double FYe = -1;
            if (!DA.GetData(14, ref FYe)) { return; }
            double FUe = -1;
            if (!DA.GetData(15, ref FUe)) { return; }
            // With Execute false, every input is read but nothing reaches the model and no output
            // is set.
            if (execute)
            {
              // The wrapper value is cast directly to cSapModel; an object of another type here
              // throws InvalidCastException.
              var CSIModelCapsule = (cSapModel)modelWrapper.Value;
              eUnits selectedUnits = ((eUnits)units);
              var ret = 0;
              // Units are set before any material call, so E, Fy, the weight value and the other
              // numbers are taken in the unit system chosen at input 2.
              ret = CSIModelCapsule.SetPresentUnits(selectedUnits);

              var NumberNames = 0;
              var MyName = new string[] { };
              // GetNameList fills MyName with the model's existing material names. Array.IndexOf
              // then compares them by exact, case-sensitive string equality, so "Rebar1" and
              // "rebar1" count as different names.
              ret |= CSIModelCapsule.PropMaterial.GetNameList(ref NumberNames, ref MyName);
              int index = Array.IndexOf(MyName, name);

              // On a duplicate, only a warning is raised and no setter runs. Execution still falls
              // through to the SetData calls, so the existing name and the model are passed on.
              if (index != -1)
              {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ("Duplicate material name " + name));
              }
              else
              {
                // name is passed by ref, so whatever value AddMaterial leaves in it is used by the
                // three setters that follow and by output 0. The call must come first, because the
                // later setters look the material up by that name.
                ret |= CSIModelCapsule.PropMaterial.AddMaterial(ref name, (eMatType.Rebar), region, standard, grade, name);
                ret |= CSIModelCapsule.PropMaterial.SetWeightAndMass(name, weightOrMass, weightValue);
                ret |= CSIModelCapsule.PropMaterial.SetMPIsotropic(name, E, U, A);
                // After the four stress values, the remaining arguments are fixed literals, so
                // only Fy, Fu, Fye and Fue are taken from the inputs.
                ret |= CSIModelCapsule.PropMaterial.SetORebar_1(name, Fy, Fu, FYe, FUe, 0, 0, 0, 0, 0, false, 0);


                // ret gathers every code from the unit change on, so any failure is reported.
                if (ret != 0)
                {
                  // Returning here leaves both outputs unset even though AddMaterial may already
                  // have created the material.
                  AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                  return;
                }

              }

              DA.SetData(0, name);
              DA.SetData(1, CSIModelCapsule);
            }
          }
        }
      }
  }
}
