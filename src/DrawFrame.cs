/*
 * Adds straight beams to a connected SAFE model from Grasshopper curves, as a Grasshopper
 * component. Input registration builds six parameters from two parallel lists, and SolveInstance
 * reads them back by the same indices. On each solve it checks the EULA flag, hooks helper inputs
 * to any unconnected Execute, Units or Section input, and stops unless a model is connected and
 * every input yields data. With Execute true it sets the model's units, checks every curve end
 * against the second story's elevation and the section against the model's frame sections, then
 * adds one frame per curve and outputs the assigned names and the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using GH_SAFE.Properties;
using Grasshopper;
using Rhino.Collections;

namespace GH_SAFE
{
    /// <summary>
    /// Holds no geometry between solves; every run reads the model afresh through the wrapped
    /// object on input 1.
    /// </summary>
    public class DrawFrame : GH_Component
    {
        /// <summary>
        /// Refreshed at the start of each solve and passed by reference to the helper calls that
        /// attach default inputs.
        /// </summary>
        GH_Document GrasshopperDocument;
        /// <summary>
        /// Set to this component on each solve so the helper calls can reach its input list.
        /// </summary>
        IGH_Component Component;

        /// <summary>
        /// Initializes a new instance of the DrawFrame class.
        /// </summary>
        public DrawFrame()
          : base("Draw Beam", "DF",
              "Draw a beam given a line",
              "CondorShell", "   Draw")
        {
        }
        public override Guid ComponentGuid
        {
            // Grasshopper uses this GUID to identify the component in saved definitions, so
            // changing it breaks existing files that contain it.
            get { return new Guid("38111056-0338-4402-b130-3550955f06b6"); ; }
        }
        protected override System.Drawing.Bitmap Icon => Resources.Draw_beam;

        /// <summary>
        /// Exposition of the component at the top toolbar.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each inner list is name, nickname and description; the list order fixes the input
            // indices that SolveInstance uses with DA.GetData and Params.Input.
            List<List<string>> InputParams = new List<List<string>>
            {
               //Working Variables
               new List<string>{ "Execute", "E", "Execute the operation" },
               new List<string>{ "CSI Model", "CSI", "CSI Safe model attached to Grasshopper"},
               new List<string>{ "Units", "U", "Units used to draw the geometry" },
               //Geometry - Section - Label - Story
               new List<string>{ "Curve", "C", "Straight lines that represent beams" },
               new List<string>{ "Section", "S", "Section name to be assigned to the beam" },
               new List<string>{ "User Name", "UN", "This is an optional user specified name for the frame object. If a User Name is specified and that name is already used for another frame object, the program ignores the User Name" },
            };
            // Parallel to InputParams by index, so both lists must keep the same length and order;
            // each entry must match one of the branch strings below exactly, or no parameter is
            // added for it and later indices shift.
            List<string> TypesDatainput = new List<string> { "bool", "generic", "int", "List<Curve>", "string", "string" };
            for (int i = 0; i < InputParams.Count; i++)
            {
                if ("bool" == TypesDatainput[i])
                {
                    pManager.AddBooleanParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.item);
                    // The parameter just added sits at index i because inputs are added one per
                    // pass in list order.
                    Grasshopper.Kernel.Parameters.Param_Boolean param_Boolean = (Grasshopper.Kernel.Parameters.Param_Boolean)pManager[i];
                    // Execute defaults to true when nothing is connected.
                    param_Boolean.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));
                }
                else if ("generic" == TypesDatainput[i])
                {
                    pManager.AddGenericParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_GenericObject param_GenericObject = (Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[i];
                    // The model input starts with an empty wrapper.
                    param_GenericObject.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }
                else if ("int" == TypesDatainput[i])
                {
                    pManager.AddIntegerParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Integer param_Integer = (Grasshopper.Kernel.Parameters.Param_Integer)pManager[i];
                    // Units defaults to 10 as its persistent value.
                    param_Integer.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
                }
                else if ("string" == TypesDatainput[i])
                {
                    pManager.AddTextParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_String param_String = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    // Section and User Name start as empty strings.
                    param_String.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String(""));
                }
                else if ("double" == TypesDatainput[i])
                {
                    pManager.AddNumberParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Number param_Number = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    param_Number.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
                }
                else if ("List<double>" == TypesDatainput[i])
                {
                    pManager.AddNumberParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.list);
                    Grasshopper.Kernel.Parameters.Param_Number param_Number = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    param_Number.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
                }
                else if ("List<Curve>" == TypesDatainput[i])
                {
                    pManager.AddCurveParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.list);
                    Grasshopper.Kernel.Parameters.Param_Curve param_Curve = (Grasshopper.Kernel.Parameters.Param_Curve)pManager[i];
                    // The curve input starts with an empty PolyCurve.
                    param_Curve.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Curve(new Rhino.Geometry.PolyCurve()));
                }
            }
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Although registered for single items, this output is filled with the whole name list
            // in SolveInstance.
            pManager.AddTextParameter("Frame Names", "FN", "This is the name that the program ultimately assigns for the frame object. If no userName is specified, the program assigns a default name to the frame object.", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            // Gate checked before anything else, so no helper inputs are attached while the EULA
            // flag reads "no".
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            Component = this;
            GrasshopperDocument = OnPingDocument();
            // Set default input values if they are not provided

            if (Component.Params.Input[0].SourceCount == 0)  // If Execute is not connected
            {
                // Runs only while the input has no source, so once a helper is wired in, later
                // solves skip this call.
                Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[2].SourceCount == 0)  // If Units is not connected
            {
                List<string> Choices = new List<string> { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                // Offers sixteen unit labels; the value that reaches input 2 is used as an
                // integer.
                Herramientas.CapsulasDeAsistencia.ParamList(Choices, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }

            if (Component.Params.Input[4].SourceCount == 0)  // If Section is not connected
            {
                // Section defaults to "ConcBm" through a text panel.
                Herramientas.CapsulasDeAsistencia.ParamPanel("ConcBm", ref Component, ref GrasshopperDocument, 4);
            }

            // Checked after the helpers are attached, so defaults appear even before a model is
            // connected.
            if (Component.Params.Input[1].SourceCount == 0)  // If Model is not connected
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }

            // get all parameters variables
            bool Execute = false;
            // Any input that yields no data ends the solve silently, with no message and no
            // outputs.
            if (!DA.GetData(0, ref Execute)) { return; }
            Grasshopper.Kernel.Types.GH_ObjectWrapper CSIModel = null;
            if (!DA.GetData(1, ref CSIModel)) { return; }
            int unit = -1;
            if (!DA.GetData(2, ref unit)) { return; }

            List<Rhino.Geometry.Curve> Curve = new List<Rhino.Geometry.Curve>();
            if (!DA.GetDataList(3, Curve)) { return; }
            string Section = "";
            if (!DA.GetData(4, ref Section)) { return; }
            string userName = "";
            if (!DA.GetData(5, ref userName)) { return; }



            // //////////////////////////

            if (Execute)
            {
                // Throws InvalidCastException if the wrapper holds anything other than a SAFE
                // model object.
                SAFEv1.cSapModel SapModel = (SAFEv1.cSapModel)CSIModel.Value;

                string result = "";
                int NumberItems = 0;
                string[] PropNames = { };
                int ret = 0;

                // The integer is cast directly to the SAFE units enum, so its value must be a
                // member number of that enum; coordinates below are sent in these units.
                SAFEv1.eUnits Units = (SAFEv1.eUnits)unit;   // set Model in Units
                ret = SapModel.SetPresentUnits(Units);   // set Model in Units
                // PropNames receives the section names later searched for the Section input; the
                // return codes of these setup calls are overwritten without being checked.
                ret = SapModel.PropFrame.GetNameList(ref NumberItems, ref PropNames, default(SAFEv1.eFramePropType));  // get all the available frame sections
                double Z = 0;

                int NumberNames = 0;
                string[] MyName = { };
                ret = SapModel.Story.GetNameList(ref NumberNames, ref MyName);  // get name of the stories 
                // Index 1 reads the second story name, so the model must report at least two
                // stories; fewer throws IndexOutOfRangeException.
                ret = SapModel.Story.GetElevation(MyName[1], ref Z);  // Get the Z coordinate of the story

                // Runs after units are already set on the model; with the free license a list of
                // 20 or more curves is refused, so 19 is the largest accepted count.
                if (MyCategoryIcon.typeLicense == "free")
                {
                    if (Curve.Count >= 20)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Free version limited to geometries of 20 frames or less. Should your structure require drawing more than 20 frames please upgrade to paid version to take advantage of unlimited frames and full functionality.");
                        return;
                    }
                }

                // Validate points Z coordinates
                for (int i = 0; i < Curve.Count; i++)
                {
                    Rhino.Geometry.Point3d pt1 = new Rhino.Geometry.Point3d();
                    Rhino.Geometry.Point3d pt2 = new Rhino.Geometry.Point3d();
                    pt1 = Curve[i].PointAtStart;
                    pt2 = Curve[i].PointAtEnd;
                    // Both ends must lie within 0.00001 of the story elevation; with Z = 3.0, an
                    // end at 3.00002 differs by 0.00002 and stops the solve. All curves are
                    // checked before any is added, so one bad curve adds none.
                    if ((Math.Abs(pt1.Z - Z) >= 0.00001) || (Math.Abs(pt2.Z - Z) >= 0.00001)) // validate the coordinades
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, " Grasshopper Geometry Z coordinates do not match SAFE Model Datum");
                        return;
                    }
                }

                // validate if the section exist
                int index = Array.IndexOf(PropNames, Section);
                // IndexOf needs an exact, case-sensitive match with a section name in the model.
                if (index == -1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Section is not available on SAFE model"); return; }

                // List of frame names
                List<string> frameNames = new List<string>();

                // insert the beam
                for (int i = 0; i < Curve.Count; i++)
                {
                    Rhino.Geometry.Point3d pt1 = new Rhino.Geometry.Point3d();
                    Rhino.Geometry.Point3d pt2 = new Rhino.Geometry.Point3d();
                    pt1 = Curve[i].PointAtStart;
                    pt2 = Curve[i].PointAtEnd;

                    // Only the curve's end points are used, so a curved input becomes a straight
                    // frame between them; the same user name goes to every frame, and result
                    // receives the name the model assigns.
                    ret = SapModel.FrameObj.AddByCoord(pt1.X, pt1.Y, pt1.Z, pt2.X, pt2.Y, pt2.Z, ref result, Section, userName, "Global");  // insert the beam objet

                    // Frames added in earlier passes stay in the model when a later one fails, and
                    // no outputs are set.
                    if (ret != 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                    frameNames.Add(result);
                }

                // Refreshes the model view so the new frames show.
                ret = SapModel.View.RefreshView(0, true); // show the beams

                // Names are in curve order, one per added frame.
                DA.SetDataList(0, frameNames);
                // Passes the same model object on so further components can chain from it.
                DA.SetData(1, SapModel);

            }
        }
    }
}
