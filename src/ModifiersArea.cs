/*
 * Gathers ten numeric shell modifiers from the component inputs and returns them as one ordered
 * list of doubles. Inputs are declared from a name table and a parallel type table, and each
 * number input gets a persistent default of 1. When solving, the component stops with an error if
 * the EULA flag is "no" or the license is "free". Otherwise it calls the ParamPanel helper for
 * every unwired input before reading any values. If any input yields no data, the solve ends with
 * no output; otherwise input i becomes element i of the output list.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_SAFE.Properties;

namespace GH_SAFE
{
    public class ModifiersArea : GH_Component
    {
        // Global
        private GH_Document GrasshopperDocument;
        /// <summary>
        /// Component and GrasshopperDocument are both reassigned at the start of every solve before
        /// they are read, so no value carries over from an earlier solve.
        /// </summary>
        private IGH_Component Component;

        /// <summary>
        /// The leading spaces in the subcategory string are part of its name, so another component
        /// only shares this panel if it uses exactly the same string.
        /// </summary>
        public ModifiersArea()
          : base("Area Property Modifiers", "APM",
            "Sets shell property/stiffness modifiers for analysis",
            "CondorShell", "    Define")
        {
        }

        /// <summary>
        /// Grasshopper records this GUID in saved documents to find the component again, so it has
        /// to stay fixed once files use it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("029614dd-30f9-4067-b353-efd6d24cd1b6"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return GH_SAFE.Properties.Resources.Area_Property_Modifiers;
            }
        }

        /// <summary>
        /// GH_Exposure values are bit flags, and this one combines the tertiary section with
        /// obscure.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Each row holds a name, a nickname and a description, in the order AddXxxParameter
            // takes them; row i becomes input i, and SolveInstance reads it by that same index.
            List<List<string>> componenteEntradas = new List<List<string>>
            {
                new List<string>{"Membrane f11 Direction", "f11", "Membrane f11 modifier"},
                new List<string>{"Membrane f22 Direction" ,"f22", "Membrane f22 modifier"},
                new List<string>{"Membrane f12 Direction","f12", "Membrane f12 modifier"},
                new List<string>{"Bending m11 Direction","m11","Bending m11 modifier"},
                new List<string>{"Bending m22 Direction","m22","Bending m22 modifier"},
                new List<string>{"Bending m12 Direction","m12","Bending m12 Direction"},
                new List<string>{"Shear v13 Direction","v13","Shear v13 modifier"},
                new List<string>{"Shear v23 Direction","v23","Shear v23 modifier"},
                new List<string>{"Mass","M","Mass modifier"},
                new List<string>{"Weight","W","Weight modifier"}
            };

            // Entry i picks the branch below for input i, so this list must keep the same length
            // and order as componenteEntradas; all ten entries are "double", so only the number
            // branch runs.
            List<string> componenteEntradasType = new List<string>() { "double", "double", "double", "double", "double", "double", "double", "double", "double","double" };


            // Params are added in order to an empty manager, so pManager[i] is always the param
            // just added, which each cast relies on.
            for (int i = 0; i < componenteEntradas.Count; i++)
            {
                if ("bool" == componenteEntradasType[i])
                {
                    pManager.AddBooleanParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.item);
                    var param = (Grasshopper.Kernel.Parameters.Param_Boolean)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));
                }
                else if ("generic" == componenteEntradasType[i])
                {
                    pManager.AddGenericParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.item);
                    var param = (Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }
                else if ("int" == componenteEntradasType[i])
                {
                    pManager.AddIntegerParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.item);
                    var param = (Grasshopper.Kernel.Parameters.Param_Integer)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
                }
                else if ("string" == componenteEntradasType[i])
                {
                    pManager.AddTextParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.item);
                    var param = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
                }
                else if ("double" == componenteEntradasType[i])
                {
                    // The persistent value 1 is what an input reads while nothing is wired to it.
                    pManager.AddNumberParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.item);
                    var param = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(1));
                }
                else if ("List<double>" == componenteEntradasType[i])
                {
                    pManager.AddNumberParameter(componenteEntradas[i][0], componenteEntradas[i][1], componenteEntradas[i][2], GH_ParamAccess.list);
                    var param = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }
            }
        }

        /// <summary>
        /// SolveInstance fills this single output with the ten-value modifier list.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Area Modifiers", "AM", "Property/Stiffness modifiers for analysis", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Both gates compare static strings on MyCategoryIcon; a match stops the solve with an
            // error before any input is read or any output is set.
            if (MyCategoryIcon.typeEULA == "no") {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            if (MyCategoryIcon.typeLicense == "free") {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }
            // A ref argument needs an assignable variable and this cannot be passed by ref, so the
            // component and its document are copied into fields first.
            Component = this;
            GrasshopperDocument = OnPingDocument(); // Used to create Capsula de Asistencia

            // Assist with inputs
            if (Component.Params.Input[0].SourceCount == 0)
            {
                // Each unwired input is handed to ParamPanel with the string "1" and its own
                // index; the ten blocks differ only in that index.
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[1].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 1);
            }

            if (Component.Params.Input[2].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 2);
            }

            if (Component.Params.Input[3].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 3);
            }

            if (Component.Params.Input[4].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 4);
            }

            if (Component.Params.Input[5].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 5);
            }
            if (Component.Params.Input[6].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 6);
            }
            if (Component.Params.Input[7].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 7);
            }
            if (Component.Params.Input[8].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 8);
            }
            if (Component.Params.Input[9].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 9);
            }

            //Make sure there is a component is connected
            if (Params.Input[1].SourceCount == 0) {
                // This check runs after the ParamPanel calls, so it only stops the solve when
                // input 1 (f22) still has no source at that point.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); return;
            }

            // Inputs
            double f11 = -1;
            // GetData returns false when the input gives no item, and the solve then returns with
            // no output, so the -1 starting values are never emitted.
            if (!DA.GetData(0, ref f11))
                return;

            double f22 = -1;
            if (!DA.GetData(1, ref f22))
                return;

            double f12 = -1;
            if (!DA.GetData(2, ref f12))
                return;

            double m11 = -1;
            if (!DA.GetData(3, ref m11))
                return;

            double m22 = -1;
            if (!DA.GetData(4, ref m22))
                return;

            double m12 = -1;
            if (!DA.GetData(5, ref m12))
                return;

            double v13 = -1;
            if (!DA.GetData(6, ref v13))
                return;

            double v23 = -1;
            if (!DA.GetData(7, ref v23))
                return;

            double M = -1;
            if (!DA.GetData(8, ref M))
                return;

            double W = -1;
            if (!DA.GetData(9, ref W))
                return;


            // Write values to an array
            double[] areaModifiers = new double[10];
                // Slots follow input order; for example, with f22 at 0.5 and all other inputs
                // reading 1, the output is 1, 0.5, 1, 1, 1, 1, 1, 1, 1, 1.
                areaModifiers[0] = f11;
                areaModifiers[1] = f22;
                areaModifiers[2] = f12;
                areaModifiers[3] = m11;
                areaModifiers[4] = m22;
                areaModifiers[5] = m12;
                areaModifiers[6] = v13;
                areaModifiers[7] = v23;
                areaModifiers[8] = M;
                areaModifiers[9] = W;

            // Set the output variables
            DA.SetDataList(0, areaModifiers);
        }


    }
}
