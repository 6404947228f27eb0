/*
 * A Grasshopper component that appends design strips to a connected CSI model by editing the strip
 * connectivity database table. Each branch of the Vertices tree is one strip whose items are
 * vertex labels in order, and each consecutive pair becomes one table row. SolveInstance checks
 * the license flags, attaches assistant inputs to unwired ones and reads all inputs. When Execute
 * is true, it loads the current table, counts the strips already present, appends new rows to the
 * flat table array and applies the edited table. The layer and the four widths are shared by every
 * strip drawn in one run, and the model is the only output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using SAFEv1;

namespace GH_SAFE
{
    public class DrawDesignStripsMultipleSpan : GH_Component
    {
        /// <summary>
        /// Set at the start of each licensed solve and passed by reference to the assistant helpers
        /// that attach default inputs.
        /// </summary>
        GH_Document GrasshopperDocument;
        IGH_Component Component;
        public DrawDesignStripsMultipleSpan()
            : base("Draw Design Strips", "DDS",
                " Draw a design strip",
                "CondorShell", "   Draw")
        {
        }



        /// <summary>
        /// Fixed identifier Grasshopper uses to recognise saved instances of this component;
        /// changing it breaks documents that already contain it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("e8a67e9f-a9e6-4a97-b4be-1f54cd83f459");

        protected override System.Drawing.Bitmap Icon => GH_SAFE.Properties.Resources.Draw_design_strips;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Row order fixes input indices 0 to 8, which SolveInstance reads by number, so
            // reordering rows means renumbering every DA.GetData call.
            var ListParameter = new List<List<string>> {
                 new List<string>{"Execute", "E", "Execute the operation"},
                 new List<string>{"CSI Model", "CSI", "CSI Safe model attached to Grasshopper"},
                 new List<string>{"Units", "U", "Units used to draw the geometry"},
                 new List<string>{"Vertices", "V", "Vertices of the design strip object"},
                 new List<string>{"Layer Type", "LT", "Indicates the strip layer and it can be: A, B, Other"},
                 new List<string>{"Start Width Right", "SWR", "The right width at the start of the segment"},
                 new List<string>{"Start Width Left", "SWL", "The left width at the start of the segment"},
                 new List<string>{"End Width Right", "EWR", "The right width at the start of the segment"},
                 new List<string>{"End Width Left", "EWL", "The left width at the end of the segment"}

             };
            // Parallel to ListParameter by position. Here "DataTree<string>" selects a tree-access
            // text input, and "double" covers the four width inputs.
            var ListType = new List<String> { "bool", "generic", "int", "DataTree<string>", "string", "double", "double", "double", "double" };
            // General inputs (True)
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

                    // The empty wrapper default never reaches the cast, because SolveInstance
                    // returns when input 1 has no wire.
                    pManager.AddGenericParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.item);

                    Grasshopper.Kernel.Parameters.Param_GenericObject param = (Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }
                else if ("int" == ListType[i])
                {
                    // The integer default is 10, which is later cast straight to eUnits.
                    pManager.AddIntegerParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Integer param = (Grasshopper.Kernel.Parameters.Param_Integer)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((10)));
                }
                else if ("string" == ListType[i])
                {
                    // The default text applies to the one string input here, Layer Type, and is
                    // written into new rows if it is not replaced.
                    pManager.AddTextParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_String param = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
                }

                else if ("double" == ListType[i])
                {
                    // Width defaults are 0 and are written as text into each new row.
                    pManager.AddNumberParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Number param = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }

                else if ("DataTree<string>" == ListType[i])
                {
                    // Tree access keeps one branch per strip; the persistent default is a single
                    // empty string item.
                    pManager.AddTextParameter(ListParameter[i][0], ListParameter[i][1], ListParameter[i][2], GH_ParamAccess.tree);
                    Grasshopper.Kernel.Parameters.Param_String param = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    param.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String());
                }
            }
        }

        /// <summary>
        /// Only the model is returned; no names or counts for the new strips are output.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            //outputs
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);

        }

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
                 Component = this;
                GrasshopperDocument = OnPingDocument();
                // If nothing is connect, draw default slider or panel.
                // Verificar si componente Entrada está disponible y sino crea el correspondiente componente de asistencia
                if (Component.Params.Input[0].SourceCount == 0)
                {
                    // Each helper is called only when its input has no wire, so connected inputs
                    // are left untouched.
                    Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
                }
                if (Component.Params.Input[2].SourceCount == 0)
                {
                    var Items = new List<String>()
{ "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C"};
                    Herramientas.CapsulasDeAsistencia.ParamList(Items, 1, 0, ref Component, ref GrasshopperDocument, 2);
                }
                if (Component.Params.Input[4].SourceCount == 0)
                {
                    // The layer assistant gets the text A, and the four width assistants below get
                    // the text 0.
                    Herramientas.CapsulasDeAsistencia.ParamPanel("A", ref Component, ref GrasshopperDocument, 4);
                }
                if (Component.Params.Input[5].SourceCount == 0)
                {
                    Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 5);
                }
                if (Component.Params.Input[6].SourceCount == 0)
                {
                    Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 6);
                }
                if (Component.Params.Input[7].SourceCount == 0)
                {
                    Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 7);
                }
                if (Component.Params.Input[8].SourceCount == 0)
                {
                    Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 8);
                }

                
                //Constructor de parámetros. 
                if (Component.Params.Input[1].SourceCount == 0)
                {
                    // This check comes after the assistant calls, so unwired inputs still get
                    // their helpers even when no model is connected.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                    return;
                }

                //Input
                bool RunScript = false;
                if (!DA.GetData(0, ref RunScript)) { return; }
                GH_ObjectWrapper CSIModel = null;
                if (!DA.GetData(1, ref CSIModel)) { return; }
                int IndexU = -1;
                if (!DA.GetData(2, ref IndexU)) { return; }
                GH_Structure<GH_String> Vertex = new GH_Structure<GH_String>();
                // GetDataTree assigns its out argument, replacing the empty structure created on
                // the line above with the incoming tree.
                if (!DA.GetDataTree(3, out Vertex)) { return; }
                string Layer = "";
                if (!DA.GetData(4, ref Layer)) { return; }
                // The -1 starting values are overwritten by a successful read; a failed read
                // returns before they are used.
                double StartWidthRight = -1.0;
                if (!DA.GetData(5, ref StartWidthRight)) { return; }
                double StartWidthLeft = -1.0;
                if (!DA.GetData(6, ref StartWidthLeft)) { return; }
                double EndWidthRight = -1.0;
                if (!DA.GetData(7, ref EndWidthRight)) { return; }
                double EndWidthLeft = -1.0;
                if (!DA.GetData(8, ref EndWidthLeft)) { return; }



                //Decisiones tomadas en script Paramétrico.
                // RunScript, CSIModel, IndexU, Vertex, Layer, StartWidthRight, StartWidthLeft, EndWidthRight, EndWidthLeft 

                if (RunScript == true)
                {
                    // The wrapped value must be a cSapModel; any other object makes this cast
                    // throw.
                    cSapModel SapModel = (cSapModel)CSIModel.Value;
                    // Proceso

                    ///////////////////////////////////////////////
                    //                                           //
                    //               Asignación                  //
                    //                                           //
                    ///////////////////////////////////////////////
                    //DataTableLoadDefinitions
                    int ret = 0;
                    // IndexU is cast without a range check, so its integer must be a defined
                    // eUnits member.
                    eUnits Units = (eUnits)IndexU;
                    ret = SapModel.SetPresentUnits(Units);
                    // Buffers filled by the table calls below. TableData holds the table flattened
                    // row by row, and rows appended later use InputFieldsKeyList.Length entries
                    // each.
                    int TableVersion = 0;
                    int CountFields = 0;
                    string[] FieldsKeyName = new string[0];
                    string[] FieldName = new string[0];
                    string[] Description = new string[0];
                    string[] UniqueName = new string[0];
                    string[] Index = new string[0];
                    bool[] IsImportant = new bool[0];
                    string[] TableData = new string[0];
                    string GroupName = "";
                    string[] InputFieldsKeyList = new string[0];
                    int NumberRecords = 0;
                    // This key must match the model's table name exactly for the calls below to
                    // return its contents.
                    string TableKey = "Strip Object Connectivity";
                    //Obteniendo tablas existentes
                    ret = SapModel.DatabaseTables.GetAllFieldsInTable(TableKey, ref TableVersion, ref CountFields, ref FieldsKeyName, ref FieldName, ref Description, ref UniqueName, ref IsImportant);
                    // Loads the existing rows. NumberRecords becomes the current row count, and
                    // the append loop below keeps raising it.
                    ret = SapModel.DatabaseTables.GetTableForEditingArray(TableKey, GroupName, ref TableVersion, ref InputFieldsKeyList, ref NumberRecords, ref TableData);
                    var Values = new List<String>();
                    // Takes the entry at offset 1 of each existing record, stepping 10 entries per
                    // record.
                    for (int j = 0; j < NumberRecords; j++)
                    {
                        Values.Add(TableData[j * 10 + 1]);
                    }
                    
                    // Walks backwards so that RemoveAt does not shift entries still to be visited.
                    // Continuation rows built below leave offset 1 empty, so after this pass
                    // Values.Count counts strips rather than rows.
                    for (int j = Values.Count - 1; j >= 0; j--)
                    {
                        if (Values[j] == "")
                        {
                            Values.RemoveAt(j);
                        }
                    }
                    //Ordenando datos
                    for (int i = 0; i < Vertex.PathCount; i++)
                    {

                        List<GH_String> Branch = new List<GH_String>();
                        // Each branch is one strip, and its items are taken in their stored order.
                        Branch = (List<GH_String>)Vertex.get_Branch(i);
                        GH_String[] items = new GH_String[0];
                        items = Branch.ToArray();
                        // Setting up data.
                        for (int j = 0; j < items.Length - 1; j++)
                        {
                            // A branch of n items gives n - 1 rows, one per consecutive pair; for
                            // example, 3 vertices make 2 rows. A branch with fewer than two items
                            // adds no row but still advances the name offset i.
                            if (j == 0)
                            {
                                // Each row grows TableData by one row width and writes into the
                                // new last row. With a width of 10 and 5 records, the array
                                // becomes 50 long and RowStart is 40.
                                NumberRecords += 1;
                                int Size = InputFieldsKeyList.Length;
                                int SizeCounter = Size * NumberRecords;
                                Array.Resize(ref TableData, SizeCounter);
                                int RowStart = SizeCounter - Size;
                                // The strip name is the existing strip count plus the branch
                                // index, from 1. For example, 4 existing strips and branch 2 give
                                // "7". Names can collide with existing ones if those are not
                                // numbered 1 to count.
                                TableData[RowStart] = (Values.Count + i + 1).ToString();
                                // The first row of a strip holds the first pair of vertices in
                                // offsets 1 and 2. The widths go in offsets 3 to 6, left before
                                // right, and any entries past offset 8 stay null from
                                // Array.Resize.
                                TableData[RowStart + 1] = items[j].Value;
                                TableData[RowStart + 2] = items[j + 1].Value;
                                TableData[RowStart + 3] = StartWidthLeft.ToString();
                                TableData[RowStart + 4] = StartWidthRight.ToString();
                                TableData[RowStart + 5] = EndWidthLeft.ToString();
                                TableData[RowStart + 6] = EndWidthRight.ToString();
                                TableData[RowStart + 7] = "No";
                                TableData[RowStart + 8] = Layer;
                            }
                            else
                            {
                                // A continuation row repeats the strip's name and puts the next
                                // vertex in offset 2. It leaves offsets 1, 7 and 8 empty, which
                                // also keeps it out of the strip count on a later run.
                                NumberRecords += 1;
                                int Size = InputFieldsKeyList.Length;
                                int SizeCounter = Size * NumberRecords;
                                Array.Resize(ref TableData, SizeCounter);
                                int RowStart = SizeCounter - Size;
                                TableData[RowStart] = (Values.Count + i + 1).ToString();
                                TableData[RowStart + 1] = "";
                                TableData[RowStart + 2] = items[j + 1].Value;
                                TableData[RowStart + 3] = StartWidthLeft.ToString();
                                TableData[RowStart + 4] = StartWidthRight.ToString();
                                TableData[RowStart + 5] = EndWidthLeft.ToString();
                                TableData[RowStart + 6] = EndWidthRight.ToString();
                                TableData[RowStart + 7] = "";
                                TableData[RowStart + 8] = "";

                            }
                        }
                    }

                    //asignando parficionómetro
                    ret = SapModel.DatabaseTables.SetTableForEditingArray(TableKey, ref TableVersion, ref InputFieldsKeyList, NumberRecords, ref TableData);
                    // These counters and the log are filled by the apply call. The rows submitted
                    // by SetTableForEditingArray, with the raised NumberRecords, take effect only
                    // when applied.
                    int NumFatalErrors = default, NumErrorMsgs = default, NumWarnMsgs = default, NumInfoMsgs = default;
                    string ImportLog = "";
                    ret = SapModel.DatabaseTables.ApplyEditedTables(true, ref NumFatalErrors, ref NumErrorMsgs, ref NumWarnMsgs, ref NumInfoMsgs, ref ImportLog);

                    // The apply call's return value and its fatal error and error counts are
                    // checked. ImportLog is not inspected.
                    if (ret != 0 || NumFatalErrors + NumErrorMsgs > 0) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                    //refrescar
                    ret = SapModel.View.RefreshView(0, true);
                    //Salida componente
                    DA.SetData(0, SapModel);
                }
            }
        }
    }
}
