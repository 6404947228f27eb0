/*
 * A Grasshopper component that turns a list of curves into column frame objects in a connected CSI
 * model. Registration builds six inputs from two parallel lists, and each input gets a persistent
 * default. SolveInstance first checks two license flags. It then attaches assistant inputs to the
 * Execute, Units and Section inputs when they are unwired, and reads all inputs. When Execute is
 * true, it sets the model units and checks every curve's end heights against the elevations of the
 * first two listed stories. It also checks the section name against the model's section list. Only
 * then does it add one frame per curve and output the assigned names with the model.
 */
using SAFEv1;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GH_SAFE
{
    public class DrawColumnFrame : GH_Component
    {
        /// <summary>
        /// Set at the start of each licensed solve and passed by reference to the assistant helpers
        /// that attach default inputs.
        /// </summary>
        GH_Document GrasshopperDocument;
        IGH_Component Component;

        public DrawColumnFrame()
             : base("Draw Column", "DC",
                  "Draw a column given a line",
                  "CondorShell", "   Draw")
        {
        }

        /// <summary>
        /// Fixed identifier Grasshopper uses to recognise saved instances of this component;
        /// changing it breaks documents that already contain it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("0c63944c-b6a3-4e39-af95-f3831c6916de");

        protected override System.Drawing.Bitmap Icon => GH_SAFE.Properties.Resources.Quick_draw_column;

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {

            // Each row gives the name, nickname and description of one input. Row order fixes the
            // input index read by DA.GetData in SolveInstance, so reordering rows means
            // renumbering every index there.
            var ListParameter = new List<List<string>> {
                 new List<string>{"Execute", "E", "Execute the operation"},
                 new List<string>{"CSI Model", "CSI", "CSI Safe model attached to Grasshopper"},
                 new List<string>{"Units", "U", "Units used to draw the geometry"},
                 new List<string>{"Curve", "C", "Straight lines that represent columns"},
                 new List<string>{"Section", "S", "Section name to be assigned to the column"},
                 new List<string>{"User Name", "UN", "This is an optional user specified name for the frame object. If a User Name is specified and that name is already used for another frame object, the program ignores the User Name"}
             };


            // Parallel to ListParameter by position, and each entry picks the parameter kind. An
            // entry that matches no branch below registers nothing, so pManager[i] for every later
            // row would point at the wrong parameter.
            var ListType = new List<String> { "bool", "generic", "int", "List<Curve>", "string", "string" };


            for (int i = 0; i < ListParameter.Count; i++)
            {

                if ("bool" == ListType[i])
                {

                    // The parameter just added is fetched back by index i and given a persistent
                    // value of true.
                    pManager.AddBooleanParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.item);

                    Grasshopper.Kernel.Parameters.Param_Boolean param = (Grasshopper.Kernel.Parameters.Param_Boolean)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));

                }
                else if ("generic" == ListType[i])
                {

                    // The persistent default is an empty wrapper; SolveInstance returns before
                    // using input 1 when it has no wire, so this default never reaches the cast to
                    // cSapModel.
                    pManager.AddGenericParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.item);

                    Grasshopper.Kernel.Parameters.Param_GenericObject param = (Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }

                else if ("int" == ListType[i])
                {
                    // The integer default is 10, which is cast straight to eUnits once Execute is
                    // true.
                    pManager.AddIntegerParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Integer param = (Grasshopper.Kernel.Parameters.Param_Integer)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((10)));
                }
                else if ("string" == ListType[i])
                {
                    // The text default is empty; for the Section input this fails the section
                    // lookup unless a real name arrives.
                    pManager.AddTextParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_String param = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String(""));
                }
                else if ("double" == ListType[i])
                {
                    pManager.AddNumberParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Number param = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }
                else if ("List<Curve>" == ListType[i])
                {
                    // List access, so all connected curves arrive together, with a single empty
                    // PolyCurve as the persistent default.
                    pManager.AddCurveParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.list);
                    Grasshopper.Kernel.Parameters.Param_Curve param = (Grasshopper.Kernel.Parameters.Param_Curve)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Curve(new Rhino.Geometry.PolyCurve()));
                }
            }
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Filled with SetDataList at the end of a run, one assigned name per input curve in
            // curve order.
            pManager.AddTextParameter("Frame Names", "FN", "This is the name that the program ultimately assigns for the frame object. If no userName is specified, the program assigns a default name to the frame object.", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);

        }

        /// <summary>
        /// Control stops at the first failed check. The order is license flags, assistant inputs,
        /// the model wire, the input reads, the Execute flag, height checks for all curves, then
        /// the section check. Frames are written only after all of these pass.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //jugar con la categoría de licencia
            if (MyCategoryIcon.typeEULA == "no")
            {
                // The EULA flag is tested before the license type, so a user who has not accepted
                // it sees only this message.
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

                // Both handles are refreshed on every solve before the helpers receive them by
                // reference.
                Component = this;
                GrasshopperDocument = OnPingDocument();
                // Each assistant helper is called only when its input has no wire, so inputs the
                // user has connected are left untouched.
                if (Component.Params.Input[0].SourceCount == 0)
                {
                    Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
                }


                if (Component.Params.Input[2].SourceCount == 0)
                {
                    // Unit labels offered to the Units input; the integer that input delivers is
                    // cast directly to eUnits further down.
                    var Items = new List<String>()
{ "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C"};
                    Herramientas.CapsulasDeAsistencia.ParamList(Items, 1, 0, ref Component, ref GrasshopperDocument, 2);
                }

                if (Component.Params.Input[4].SourceCount == 0)
                {
                    // The section default attached here must name a section that exists in the
                    // model, or the run stops at the section check.
                    Herramientas.CapsulasDeAsistencia.ParamPanel("ConcCol", ref Component, ref GrasshopperDocument, 4);
                }



                // This check comes after the assistant calls, so unwired inputs still get their
                // helpers even when no model is connected.
                if (Component.Params.Input[1].SourceCount == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                    return;
                }
                //Constructor de parámetros. 
                //Input
                bool RunScript = false;
                // Each read returns early if it fails, so no outputs are set for that solve.
                if (!DA.GetData(0, ref RunScript)) { return; }
                GH_ObjectWrapper CSIModel = null;
                if (!DA.GetData(1, ref CSIModel)) { return; }
                int IndexU = -1;
                if (!DA.GetData(2, ref IndexU)) { return; }
                List<Rhino.Geometry.Curve> Line = new List<Rhino.Geometry.Curve>();
                if (!DA.GetDataList(3, Line)) { return; }
                string PropName = "";
                if (!DA.GetData(4, ref PropName)) { return; }
                string MyName = "";
                if (!DA.GetData(5, ref MyName)) { return; }

                //Decisiones tomadas en script Paramétrico.

                // RunScript, CSIModel, IndexU, Line, PropName, MyName
                if (RunScript == true)
                {
                    // The wrapped value must be a cSapModel; any other object makes this cast
                    // throw.
                    cSapModel SapModel = (cSapModel)CSIModel.Value;
                    //////////////////////////////////
                    //                              //
                    //          Proceso             //
                    //                              //
                    //////////////////////////////////
                    string FrameName = "";
                    int SectionCount = 0;
                    string[] SectionNames = new string[0];
                    int ret = 0;
                    // IndexU is cast without a range check, so its integer must be a defined
                    // eUnits member for SetPresentUnits to apply it.
                    eUnits PresentUnits = (eUnits)IndexU;

                    ////////////////////////////////////////////////////
                    //                                                //
                    //              Definición de unidades            //
                    //                                                //
                    ////////////////////////////////////////////////////

                    ret = SapModel.SetPresentUnits(PresentUnits);
                    //Definición de nombres de materiales y secciones existentes
                    ret = SapModel.PropFrame.GetNameList(ref SectionCount, ref SectionNames);

                    //Definición de Z existentes previamente

                    double BottomStory = 0;
                    double TopStory = 0;
                    int StoryCount = 0;
                    string[] StoryNames = new string[0];
                    // Stories are read by position: StoryNames[1] is taken as the bottom story and
                    // StoryNames[0] as the top. This assumes the model has at least two stories listed
                    // top first. With fewer than two stories, indexing throws.
                    ret = SapModel.Story.GetNameList(ref StoryCount, ref StoryNames);
                    ret = SapModel.Story.GetElevation(StoryNames[1], ref BottomStory);
                    ret = SapModel.Story.GetElevation(StoryNames[0], ref TopStory);
                    // This first pass checks every curve before any frame is added, so one bad
                    // curve stops the run with nothing written to the model.
                    for (int i = 0; i < Line.Count; i++)
                    {
                        Rhino.Geometry.Point3d Start = new Rhino.Geometry.Point3d();
                        Rhino.Geometry.Point3d End = new Rhino.Geometry.Point3d();
                        // Only the two end points are used, so a curved input is drawn as the
                        // straight chord between them.
                        Start = Line[i].PointAtStart;
                        End = Line[i].PointAtEnd;
                        //primera condicion
                        if (Math.Round(Start.Z) < BottomStory && Math.Round(End.Z) > BottomStory)
                        {
                            // Rejects a curve that runs upward through the bottom story elevation.
                            // For example, with BottomStory 3, a start of 1 and an end of 6 land
                            // here.
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, " Grasshopper Geometry Z coordinates do not match SAFE Model Datum, Story Heights ");
                            return;
                        }
                        // Rejects a curve drawn downward from between the stories to below the
                        // bottom one. For example, with bottom 3 and top 6, a start of 5 and an
                        // end of 2 fail.
                        if (Math.Round(Start.Z) <= TopStory && Math.Round(Start.Z) > BottomStory && Math.Round(End.Z) < BottomStory)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, " Grasshopper Geometry Z coordinates do not match SAFE Model Datum, Story Heights ");
                            return;
                        }
                        // Heights are rounded with Math.Round's default to-even rule, so an end at
                        // 6.5 rounds to 6 and passes against a top story of 6.
                        if (Math.Round(Start.Z) > TopStory || Math.Round(End.Z) > TopStory)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, " Grasshopper Geometry Z coordinates do not match SAFE Model Datum, Story Heights ");
                            return;

                        }
                        // Rounded heights below zero are rejected whatever the story elevations
                        // are.
                        if (Math.Round(Start.Z) < 0 || Math.Round(End.Z) < 0)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, " Grasshopper Geometry Z coordinates do not match SAFE Model Datum, Story Heights ");
                            return;
                        }
                    }
                    // Array.IndexOf is an exact, case-sensitive match against the names read from
                    // the model. It runs once because every frame gets the same section.
                    int SectionIndex = Array.IndexOf(SectionNames, PropName);
                    if (SectionIndex == -1)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Section is not available on SAFE model");
                        return;
                    }
                    //////////////////////////////////
                    //                              //
                    //          Proceso             //
                    //                              //
                    //////////////////////////////////

                    List<string> ListNames = new List<string>();
                    // The second pass writes the frames. FrameName is passed by ref and receives
                    // the name the model assigns, which is collected in curve order.
                    for (int i = 0; i < Line.Count; i++)
                    {
                        Rhino.Geometry.Point3d Start = new Rhino.Geometry.Point3d();
                        Rhino.Geometry.Point3d End = new Rhino.Geometry.Point3d();

                        Start = Line[i].PointAtStart;
                        End = Line[i].PointAtEnd;

                        // Every frame is given the same MyName and PropName.
                        ret = SapModel.FrameObj.AddByCoord(Start.X, Start.Y, Start.Z, End.X, End.Y, End.Z, ref FrameName, PropName, MyName);
                        // The name is stored before ret is tested. On failure the method returns
                        // without setting outputs, while frames added for earlier curves remain in
                        // the model.
                        ListNames.Add(FrameName);
                        if (ret != 0) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                    }

                    //refrescar
                    ret = SapModel.View.RefreshView(0, true);

                    //////////////////////////////////
                    //                              //
                    //              Salidas         //
                    //                              //
                    //////////////////////////////////
                    DA.SetDataList(0, ListNames);
                    // The same model object is passed on so that downstream components can
                    // continue editing it.
                    DA.SetData(1, SapModel);
                }
            }

        }



    }
}
