using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using GH_SAFE.Properties;
using Grasshopper;
using Rhino.Collections;
using Herramientas;

namespace GH_SAFE
{
    /// <summary>
    /// Grasshopper component that appends one row per curve to the model's grid-line table, then
    /// applies the edited tables; it runs only under the paid licence.
    /// </summary>
    public class DrawGridLine : GH_Component
    {
        GH_Document GrasshopperDocument;
        IGH_Component Component;

        /// <summary>
        /// Initializes a new instance of the DrawGridLine class.
        /// </summary>
        public DrawGridLine()
          : base("Draw Grid", "DGL",
              "Draw a grid given a line",
              "CondorShell", "   Draw")
        {
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("5ae60992-2309-470d-afc0-b3d0db142096"); ; }
        }
        protected override System.Drawing.Bitmap Icon => Resources.Draw_grid;

        /// <summary>
        /// Exposition of the component at the top toolbar.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            List<List<string>> InputParams = new List<List<string>>
            {
               //Working Variables
               new List<string>{ "Execute", "E", "Execute the operation" },
               new List<string>{ "CSI Model", "CSI", "CSI Safe model attached to Grasshopper"},
               new List<string>{ "Units", "U", "Units used to draw the geometry" },
               //Geometry - Section - Label - Story
               new List<string>{ "Curve", "C", "Straight lines that represent grid" },
               new List<string>{ "Grid ID", "G-ID", "The grid line ID." },
               new List<string>{ "Bubble Location", "BL", "Bubble location can be one of the following bubble locations: Start, End, Both, None." },
               new List<string>{ "Visible", "V", "This parameter is Yes if the grid line is specified to be visible. Otherwise it is No." },
               new List<string>{ "Grid System", "GS", "The grid system name" },
            };
            // The order here fixes the input indices read in SolveInstance; Bubble is an int so
            // that it can take the selected position from its choice list.
            List<string> TypesDatainput = new List<string> { "bool", "generic", "int", "List<Curve>", "List<string>", "int", "bool", "string" };
            for (int i = 0; i < InputParams.Count; i++)
            {
                if ("bool" == TypesDatainput[i])
                {
                    pManager.AddBooleanParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Boolean param_Boolean = (Grasshopper.Kernel.Parameters.Param_Boolean)pManager[i];
                    param_Boolean.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));
                }
                else if ("generic" == TypesDatainput[i])
                {
                    pManager.AddGenericParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_GenericObject param_GenericObject = (Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[i];
                    param_GenericObject.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }
                else if ("int" == TypesDatainput[i])
                {
                    pManager.AddIntegerParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Integer param_Integer = (Grasshopper.Kernel.Parameters.Param_Integer)pManager[i];
                    param_Integer.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
                }
                else if ("string" == TypesDatainput[i])
                {
                    pManager.AddTextParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_String param_String = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    param_String.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
                }
                else if ("double" == TypesDatainput[i])
                {
                    pManager.AddNumberParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Number param_Number = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    param_Number.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
                }
                else if ("List<string>" == TypesDatainput[i])
                {
                    pManager.AddTextParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.list);
                    Grasshopper.Kernel.Parameters.Param_String param_String = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    param_String.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
                }
                else if ("List<Curve>" == TypesDatainput[i])
                {
                    pManager.AddCurveParameter(InputParams[i][0], InputParams[i][1], InputParams[i][2], GH_ParamAccess.list);
                    Grasshopper.Kernel.Parameters.Param_Curve param_Curve = (Grasshopper.Kernel.Parameters.Param_Curve)pManager[i];
                    param_Curve.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Curve(new Rhino.Geometry.PolyCurve()));
                }
            }
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }
            if (MyCategoryIcon.typeLicense == "free")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                return;
            }
            Component = this;
            GrasshopperDocument = OnPingDocument();
            // Set default input values if they are not provided

            if (Component.Params.Input[0].SourceCount == 0)  // If Execute is not connected
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[2].SourceCount == 0)  // If Units is not connected
            {
                List<string> Choices = new List<string> { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                Herramientas.CapsulasDeAsistencia.ParamList(Choices, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }

            // The list is built with selected index 0, so an unconnected Bubble input defaults to
            // "Start".
            if (Component.Params.Input[5].SourceCount == 0)  // If Bubble is not connected
            {
                List<string> Choices = new List<string> { "Start", "End", "Both", "None" };
                Herramientas.CapsulasDeAsistencia.ParamList(Choices, 0, 0, ref Component, ref GrasshopperDocument, 5);
            }
            if (Component.Params.Input[6].SourceCount == 0)  // If IsVisible is not connected
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(true, ref Component, ref GrasshopperDocument, 6);
            }

            if (Component.Params.Input[7].SourceCount == 0)  // If Grid System is not connected
            {
                Herramientas.CapsulasDeAsistencia.ParamPanel("GLOBAL", ref Component, ref GrasshopperDocument, 7);
            }

            if (Component.Params.Input[1].SourceCount == 0)  // If Model is not connected
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }

            // get all parameters variables
            bool Execute = false;
            if (!DA.GetData(0, ref Execute)) { return; }
            Grasshopper.Kernel.Types.GH_ObjectWrapper CSIModel = null;
            if (!DA.GetData(1, ref CSIModel)) { return; }
            int unit = -1;
            if (!DA.GetData(2, ref unit)) { return; }

            List<Rhino.Geometry.Curve> Curve = new List<Rhino.Geometry.Curve>();
            if (!DA.GetDataList(3, Curve)) { return; }
            List<string> GridIDs = new List<string>();
            // GridIDs is indexed by curve; curves past the last ID take the last ID, as
            // Grasshopper matches lists of unequal length.
            if (!DA.GetDataList(4, GridIDs)) { return; }
            int Bubble = -1;
            if (!DA.GetData(5, ref Bubble)) { return; }
            bool Visible = true;
            if (!DA.GetData(6, ref Visible)) { return; }
            string GridSystem = "";
            if (!DA.GetData(7, ref GridSystem)) { return; }

            // //////////////////////////

            if (Execute)
            {
                SAFEv1.cSapModel SapModel = (SAFEv1.cSapModel)CSIModel.Value;

                int ret = 0;

                SAFEv1.eUnits Units = (SAFEv1.eUnits)unit;   // set Model in Units
                ret = SapModel.SetPresentUnits(Units);   // set Model in Units

                int NumberLines = 0;
                int NumberFields = 0;
                int TableSize = 0;


                string[] FieldKey = new string[0];
                string[] FieldName = new string[0];
                string[] TableData = new string[0];
                string[] Description = new string[0];
                string[] UnitsString = new string[0];
                bool[] IsImportable = new bool[0];
                string GroupName = "";
                string[] FieldsKeysIncluded = new string[0];
                int TableVersion = 0;
                bool ClearTableData = true;
                int NumberFatalErrors = 0;
                int NumberErrorMsgs = 0;
                int NumberWarnMsgs = 0;
                int NumberInfoMsgs = 0;
                string ImportLog = "";
                int RowSize = 0;

                // The table name must match the model's table key exactly; the rows below are
                // written in that table's field layout.
                string TableName = "Grid Definitions - Grid Lines";


                ret = SapModel.DatabaseTables.GetAllFieldsInTable(TableName, ref TableVersion, ref NumberFields, ref FieldKey, ref FieldName, ref Description, ref UnitsString, ref IsImportable);
                // An empty GroupName is passed, and NumberLines comes back as the count of rows
                // already in the table, so new rows are appended after them.
                ret = SapModel.DatabaseTables.GetTableForEditingArray(TableName, GroupName, ref TableVersion, ref FieldsKeysIncluded, ref NumberLines, ref TableData);

                // Each pass grows the flat array by one row of RowSize fields, where RowSize is the number of
                // fields returned with the table; with 3 rows and RowSize = 11, the fourth curve gives
                // 44 entries and starts at RowStart = 33.
                for (int i = 0; i < Curve.Count; i++)
                {
                    NumberLines++;
                    // Eleven slots from RowStart to RowStart + 10 are written for each row, so this layout needs
                    // at least 11 included fields.
                    RowSize = FieldsKeysIncluded.Length;
                    TableSize = RowSize * NumberLines;
                    Array.Resize(ref TableData, TableSize);

                    int RowStart = TableSize - RowSize;
                    TableData[RowStart] = GridSystem;
                    TableData[RowStart + 1] = "General (Cartesian)";
                    // This is written to the third field of the row, and the grid system name goes
                    // in the first.
                    TableData[RowStart + 2] = GridIDs[Math.Min(i, GridIDs.Count - 1)];
                    TableData[RowStart + 3] = "";
                    TableData[RowStart + 4] = "";

                    Rhino.Geometry.Point3d pt1 = new Rhino.Geometry.Point3d();
                    Rhino.Geometry.Point3d pt2 = new Rhino.Geometry.Point3d();

                    pt1 = Curve[i].PointAtStart;
                    pt2 = Curve[i].PointAtEnd;

                    // Only X and Y are written, so the curve elevation is ignored. ToString
                    // follows the current culture, so decimal commas may appear in the text passed
                    // to the table.
                    TableData[RowStart + 5] = pt1.X.ToString();
                    TableData[RowStart + 6] = pt1.Y.ToString();
                    TableData[RowStart + 7] = pt2.X.ToString();
                    TableData[RowStart + 8] = pt2.Y.ToString();

                    // The 0, 1 and 2 positions follow the order of the Bubble choice list; any
                    // other value, including the -1 preset, writes "None".
                    if (Bubble == 0) { TableData[RowStart + 9] = "Start"; }
                    else if (Bubble == 1) { TableData[RowStart + 9] = "End"; }
                    else if (Bubble == 2) { TableData[RowStart + 9] = "Both"; }
                    else { TableData[RowStart + 9] = "None"; }

                    // The field takes Yes or No, as its description says.
                    TableData[RowStart + 10] = Visible ? "Yes" : "No";
                }
                // The count of rows passed includes both the old rows and the new ones, so the
                // existing grid lines are written back along with the appended ones.
                ret = SapModel.DatabaseTables.SetTableForEditingArray(TableName, ref TableVersion, ref FieldsKeysIncluded, NumberLines, ref TableData);
                // Only the apply step is checked, by its return code and its fatal and error
                // counts; the results of the earlier table calls are overwritten without being
                // checked, and the import log is not read.
                ret = SapModel.DatabaseTables.ApplyEditedTables(ClearTableData, ref NumberFatalErrors, ref NumberErrorMsgs, ref NumberWarnMsgs, ref NumberInfoMsgs, ref ImportLog);

                // An apply failure returns without setting the model output, so components
                // downstream get no model.
                if (ret != 0 || NumberFatalErrors + NumberErrorMsgs > 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                    return;
                }

                ret = SapModel.View.RefreshView(0, true);
                DA.SetData(0, SapModel);

            }
        }
    }
}
