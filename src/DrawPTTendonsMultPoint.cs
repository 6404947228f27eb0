using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Herramientas;

namespace GH_SAFE
{
  public class DrawPTTendonsMultPoint : GH_Component
  {
    Grasshopper.Kernel.GH_Document GrasshopperDocument;
    IGH_Component Component;

    public DrawPTTendonsMultPoint()
      : base("Draw Tendons", "DT",
      "Draw tendon objects to the model that can have a force and profile",
      "CondorShell",
      "   Draw")
    { }

    /// <summary>
    /// Specifies the global (guid) identity of this component. Every component
    /// must have a unique Guid, if it does not it will not load properly.
    /// </summary>
    public override Guid ComponentGuid => new Guid("f7bdf080-e915-4e24-8964-95e33278fb3f");

    /// <summary>
    /// The icon of this component that will be displayed on the Grasshopper toolbar
    /// and in the Grasshopper Palette
    /// </summary>
    protected override Bitmap Icon => Properties.Resources.Draw_tendons_5;

    /// <summary>
    /// Represents the preferred placement of the component in the Palette
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    #region Input & Output

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Type Parameters Order:
      //{bool, generic, int, DataTree<string>,
      //DataTree<Point3d>, DataTree<double>, double, double, double,
      //double, double, double, double, double, string}

      var ParametersIn = new List<List<string>>()
        {
          new List<string>()
          {
            "Execute", //0
            "E",
            "Execute the operation"
          },
          new List<string>()
          {
            "CSI Model", //1
            "CSI",
            "CSI Safe model attached to Grasshopper"
          },
          new List<string>()
          {
            "Units", //2
            "U",
            "Units used to draw the geometry"
          },
          new List<string>()
          {
            "Point Name", //3
            "PN",
            "Names of point objects defining the tendon layout"
          },
          new List<string>()
          {
            "Vertices", //4
            "V",
            "The point coordinate of the points that are part of the tendon"
          },
          new List<string>()
          {
            "Curve Length", //5
            "SL",
            "The length of each curve segment that is part of the tendon"
          },
          new List<string>()
          {
            "Datum Offset", //6
            "DO",
            "The tendon datum vertical offset"
          },
          new List<string>()
          {
            "A", //7
            "A",
            "The horizontal distance from the span left end, A"
          },
          new List<string>()
          {
            "B", //8
            "B",
            "The horizontal distance from the span right end, B"
          },
          new List<string>()
          {
            "C", //9
            "C",
            "The horizontal distance from the span left end, C"
          },
          new List<string>()
          {
            "ZL", //10
            "ZL",
            "The vertical tendon location at the span left end, ZL"
          },
          new List<string>()
          {
            "ZC", //11
            "ZC",
            "The vertical tendon location at the distance C from the span left"
          },
          new List<string>()
          {
            "ZD", //12
            "ZD",
            "The vertical tendon location at the distance D from the span left"
          },
          new List<string>()
          {
            "ZR", //13
            "ZR",
            "The vertical tendon location at the span left end, ZR"
          },
          new List<string>()
          {
            "Layer Type", //14
            "LT",
            "Indicates the tendon layer and it can be: A, B, Other"
          }
        };

      var tipeParameter = new List<string>()
        {
          "bool",
          "generic",
          "int",
          "DataTree<string>", //3
          "DataTree<Point3d>", //4
          "DataTree<double>", //5
          "double",
          "double",
          "double",
          "double",
          "double",
          "double",
          "double",
          "double",
          "string",
        };

      // ParametersIn and tipeParameter must stay the same length and in the same order. Index i
      // picks both the label and the type, and SolveInstance reads the inputs by those same
      // indices.
      for (int i = 0; i < ParametersIn.Count; i++)
      {
        if (tipeParameter[i] == "bool")
        {
          // Boolean inputs get true as their persistent default.
          pManager.AddBooleanParameter(ParametersIn[i][0],
                                       ParametersIn[i][1],
                                       ParametersIn[i][2],
                                       GH_ParamAccess.item);
          Param_Boolean Input_Execute = (pManager[i] as Param_Boolean);
          Input_Execute.PersistentData.Append(new GH_Boolean(true));
        }
        else if (tipeParameter[i] == "generic")
        {
          pManager.AddGenericParameter(ParametersIn[i][0],
                                       ParametersIn[i][1],
                                       ParametersIn[i][2],
                                       GH_ParamAccess.item);
          Param_GenericObject Input_CSIModel = (pManager[i] as Param_GenericObject);
          Input_CSIModel.PersistentData.Append(new GH_ObjectWrapper());
        }
        else if (tipeParameter[i] == "int")
        {
          pManager.AddIntegerParameter(ParametersIn[i][0],
                                       ParametersIn[i][1],
                                       ParametersIn[i][2],
                                       GH_ParamAccess.item);
          Param_Integer Input_Units = (pManager[i] as Param_Integer);
          Input_Units.PersistentData.Append(new GH_Integer(10));
        }
        else if (tipeParameter[i] == "string")
        {
          pManager.AddTextParameter(ParametersIn[i][0],
                                     ParametersIn[i][1],
                                     ParametersIn[i][2],
                                     GH_ParamAccess.item);
          Param_String Input_String = (pManager[i] as Param_String);
          Input_String.PersistentData.Append(new GH_String("This is a Test"));
        }
        else if (tipeParameter[i] == "double")
        {
          pManager.AddNumberParameter(ParametersIn[i][0],
                                       ParametersIn[i][1],
                                       ParametersIn[i][2],
                                       GH_ParamAccess.item);
          Param_Number Input_double = (pManager[i] as Param_Number);
          Input_double.PersistentData.Append(new GH_Number(0.0));
        }
        else if (tipeParameter[i] == "DataTree<string>")
        {
          pManager.AddTextParameter(ParametersIn[i][0],
                                    ParametersIn[i][1],
                                    ParametersIn[i][2],
                                    GH_ParamAccess.tree);
          Param_String Input_strings = (pManager[i] as Param_String);
          Input_strings.PersistentData.Append(new GH_String("This is a Test"));
        }
        else if (tipeParameter[i] == "DataTree<Point3d>")
        {
          pManager.AddPointParameter(ParametersIn[i][0],
                                       ParametersIn[i][1],
                                       ParametersIn[i][2],
                                       GH_ParamAccess.tree);
          Param_Point Input_Point = (pManager[i] as Param_Point);
          Input_Point.PersistentData
                        .Append(new GH_Point(new Rhino.Geometry.Point3d(0, 0, 0)));
        }
        else if (tipeParameter[i] == "DataTree<double>")
        {
          pManager.AddNumberParameter(ParametersIn[i][0],
                                       ParametersIn[i][1],
                                       ParametersIn[i][2],
                                       GH_ParamAccess.tree);
          Param_Number Input_double = (pManager[i] as Param_Number);
          Input_double.PersistentData.Append(new GH_Number(0.0));
        }
      }
    }


    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("CSI Model", "CSI",
                                   "CSI Safe model attached to Grasshopper",
                                   GH_ParamAccess.item);
    }

    #endregion

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Check if the EULA has not yet been accepted by the user.
      if (MyCategoryIcon.typeEULA == "no")
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
        return;
      }

      // Check if the license is the free version
      if (MyCategoryIcon.typeLicense == "free")
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                         "This component is not available in free version");
        return;
      }

      Component = this;

      /// ////////////// Se obtienen dato de Grasshopper /////////////////////////
      GrasshopperDocument = OnPingDocument();

      // Checar si el parámetro de ejecución está conectado.
      if (Component.Params.Input[0].SourceCount == 0)
        CapsulasDeAsistencia.ParamBoolean(false, ref Component,
                                          ref GrasshopperDocument, 0);
      // Checar si los parámetros de entrada tienen valores predeterminados.
      // De ser así, colocarlos.
      if (Component.Params.Input[2].SourceCount == 0)
      {
        // This list is only added when nothing is connected to Units.
        var unitsOptions = new List<string>()
        {
          "lb_in_F",// 1, 
          "lb_ft_F",// 2
          "kip_in_F",// 3
          "kip_ft_F",// 4
          "kN_mm_C",// 5
          "kN_m_C",// 6
          "kgf_mm_C",// 7
          "kgf_m_C",// 8
          "N_mm_C",//9
          "N_m_C ",// 10
          "Ton_mm_C",// 11
          "Ton_m_C",// 12
          "kN_cm_C",// 13
          "kgf_cm_C",// 14
          "N_cm_C",// 15
          "Ton_cm_C",// 16
        };
        CapsulasDeAsistencia.ParamList(unitsOptions, 1, 0, ref Component,
                                       ref GrasshopperDocument, 2);
      }
      // Inputs that are left unconnected get a panel holding "0", which feeds the numeric profile
      // inputs; Layer Type gets "A", one of its allowed layers.
      if (Component.Params.Input[6].SourceCount == 0)
        CapsulasDeAsistencia.ParamPanel("0", ref Component,
                                      ref GrasshopperDocument, 6);
      if (Component.Params.Input[7].SourceCount == 0)
        CapsulasDeAsistencia.ParamPanel("0", ref Component,
                                      ref GrasshopperDocument, 7);
      if (Component.Params.Input[8].SourceCount == 0)
        CapsulasDeAsistencia.ParamPanel("0", ref Component,
                                      ref GrasshopperDocument, 8);
      if (Component.Params.Input[9].SourceCount == 0)
        CapsulasDeAsistencia.ParamPanel("0", ref Component,
                                      ref GrasshopperDocument, 9);
      if (Component.Params.Input[10].SourceCount == 0)
        CapsulasDeAsistencia.ParamPanel("0", ref Component,
                                      ref GrasshopperDocument, 10);
      if (Component.Params.Input[11].SourceCount == 0)
        CapsulasDeAsistencia.ParamPanel("0", ref Component,
                                      ref GrasshopperDocument, 11);
      if (Component.Params.Input[12].SourceCount == 0)
        CapsulasDeAsistencia.ParamPanel("0", ref Component,
                                      ref GrasshopperDocument, 12);
      if (Component.Params.Input[13].SourceCount == 0)
        CapsulasDeAsistencia.ParamPanel("0", ref Component,
                                      ref GrasshopperDocument, 13);
      if (Component.Params.Input[14].SourceCount == 0)
        CapsulasDeAsistencia.ParamPanel("A", ref Component,
                                      ref GrasshopperDocument, 14);

      // Without a connected model there is nothing to cast to cSapModel, so the solve stops here
      // with a warning. This check runs after the default sources have been attached.
      if (Component.Params.Input[1].SourceCount == 0)
      {
        // Imprime un mensaje sobre el componente.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                         "CSIModel could not be null, Please connnect to CSIModel");
        return;
      }
      // Declaración de las variables de entrada,
      // donde se guradarán los datos.
      // Inicializándolas con valores por defecto.

      bool RUN = false;
      if (!DA.GetData(0, ref RUN)) return;

      GH_ObjectWrapper Modelo = null;
      // Name of CSI Model
      if (!DA.GetData(1, ref Modelo)) return;

      int Unidades = -1;
      // Units of the Model
      if (!DA.GetData(2, ref Unidades)) return;

      GH_Structure<GH_String> PointName =
        new GH_Structure<GH_String>();
      // Nombre de los puntos que pertenecen
      // al cable inicializado en vacío.
      if (!DA.GetDataTree(3, out PointName)) return;

      GH_Structure<GH_Point> Vertices =
        new GH_Structure<GH_Point>();
      // Punto de cada punto de acuerdo al PointName
      if (!DA.GetDataTree(4, out Vertices)) return;

      GH_Structure<GH_Number> CurveLength =
        new GH_Structure<GH_Number>();
      // Longitud de segmento
      if (!DA.GetDataTree(5, out CurveLength)) return;

      double DatumOffset = -1;
      if (!DA.GetData(6, ref DatumOffset)) return;

      double A = -1;
      if (!DA.GetData(7, ref A)) return;

      double B = -1;
      if (!DA.GetData(8, ref B)) return;

      double C = -1;
      if (!DA.GetData(9, ref C)) return;

      double ZL = -1;
      if (!DA.GetData(10, ref ZL)) return;

      double ZC = -1;
      if (!DA.GetData(11, ref ZC)) return;

      double ZD = -1;
      if (!DA.GetData(12, ref ZD)) return;

      double ZR = -1;
      if (!DA.GetData(13, ref ZR)) return;

      string Layer = "";
      // Capa del cable
      if (!DA.GetData(14, ref Layer)) return;



      // ////////////// Ejecutando la funcion /////////////////////////////////////

      if (RUN == true)
      {
        // Obtiene el modelo CSI de SAFE 
        SAFEv1.cSapModel _Model = (SAFEv1.cSapModel)Modelo.Value;

        // unit of the model
        int ret = 0;
        // The Units integer is cast straight to eUnits. It goes through unchanged, so the value
        // list defined below is numbered from 1 as the comments next to its options show.
        SAFEv1.eUnits Units = (SAFEv1.eUnits)Unidades;
        ret = _Model.SetPresentUnits(Units);

        // Obtener la información de la tabla de tendones.
        int TableVersion = 0, FieldCount = 0;
        string[] FieldsKeys = new string[0];
        string[] FieldsUniqueName = new string[0];
        string[] FieldsName = new string[0];
        string[] FieldsDescription = new string[0];
        bool[] FieldIsImportant = new bool[0];
        string[] TableData = new string[0];
        string GroupName = "";
        string[] FieldKeyList = new string[0];
        int numberOfRecords = 0;
        bool FillImportLog = true;
        int NumberFatalErrors = 0, NumberErrors = 0, NumberWarnings = 0, NumberInfoMessages = 0;
        string ImportLog = "";
        int TableSize = 0;
        string TableName = "Tendon Object Connectivity";

        // Obtener toda la información de un objeto, sus label names.
        ret = _Model.DatabaseTables.GetAllFieldsInTable(TableName, ref TableVersion,
                                                        ref FieldCount, ref FieldsKeys,
                                                        ref FieldsUniqueName, ref FieldsName,
                                                        ref FieldsDescription,
                                                        ref FieldIsImportant);


        // Mantener la tabla abierta para edición.
        ret = _Model.DatabaseTables.GetTableForEditingArray(TableName, GroupName,
                                                            ref TableVersion,
                                                            ref FieldKeyList,
                                                            ref numberOfRecords,
                                                            ref TableData);

        List<string> ExistingTendons = new List<string>();

        // Obtiene toda la información que ya se encuentra en la tabla.
        for (int j = 0; j < numberOfRecords; j++)
          ExistingTendons.Add(TableData[j * 27 + 1]);

        // Names that came back empty are removed so that the count only covers rows that already
        // hold a tendon; new tendon names start from that count.
        for (int j = ExistingTendons.Count - 1; j >= 0; j--)
        {
          if (ExistingTendons[j] == "")
            ExistingTendons.RemoveAt(j);
        }

        #region GetDataStructure


        // Obtiene la lista con los datos en la estructura de los puntos
        for (int i = 0; i < PointName.PathCount; i++)
        {

          // Nombre de los puntos del tendon
          var DataPointName = new List<GH_String>();
          DataPointName = (List<GH_String>)PointName.get_Branch(i);
          GH_String[] PointNameArray = new GH_String[0];
          //-----------------------------
          PointNameArray = DataPointName.ToArray();

          // Número que identifica cada punto
          int ControlValue = 0;
          int indice1 = 0;
          int indice2 = 0;
          int ControlID = 0;
          double ControlPT = 0;
          // Coordenadas de los puntos que definen el cable
          var DataPoint = new List<GH_Point>();
          DataPoint = (List<GH_Point>)Vertices.get_Branch(i);
          GH_Point[] DataPointArray = new GH_Point[0];
          //-----------------------------
          DataPointArray = DataPoint.ToArray();

          // Longitud de cada segmento del cable
          var DataSegment = new List<GH_Number>();
          DataSegment = (List<GH_Number>)CurveLength.get_Branch(i);
          GH_Number[] DataSegmentArray = new GH_Number[0];
          //-----------------------------
          DataSegmentArray = DataSegment.ToArray();

          // A tendon with n points gets 2 * (n - 1) rows, a start row and an end row for each of
          // its n - 1 segments. For example, 4 points give 6 rows. A branch with one point adds no
          // rows, and an empty branch also adds none.
          for (int k = 0; k < 2 * (PointNameArray.Length - 1); k++)
          {
            // The table grows by one row on each pass. numberOfRecords counts rows here and is
            // later passed to SetTableForEditingArray as the row count. TableData is resized to
            // rows * keys, and the new row fills the last NumberOfItems slots.
            numberOfRecords = numberOfRecords + 1;
            int NumberOfItems = FieldKeyList.Length;
            TableSize = NumberOfItems * numberOfRecords;
            Array.Resize(ref TableData, TableSize);
            int RowStart = TableSize - NumberOfItems;

            // Even k is the start of a segment and odd k is its end. The column values alternate
            // on this, so "1" and "2" appear in field 7.
            bool IsSegmentStart = (k % 2 == 0);
            // Profile fields are only written for the first n - 1 rows. With 4 points, rows 0 to 2
            // get span data and rows 3 to 5 leave it blank.
            bool IsInSpan = (k < PointNameArray.Length - 1);

            // ControlValue goes up once per segment, so a start row and its end row share the same
            // segment number. Indice1 and indice2 advance only on end rows, so the start and end
            // of a segment both read the vertex at the same index.
            if (IsSegmentStart)
              ControlValue++;
            else
            {
              indice1++;
              indice2++;
            }

            if (IsInSpan)
            {
              ControlID++;
              ControlPT++;
            }

            // Every row of this branch carries the same tendon name: the count of existing tendons
            // plus the branch index, from 1. With 3 tendons already in the table, branch 0 becomes
            // "4".
            TableData[RowStart + 0] = (ExistingTendons.Count + i + 1).ToString();
            // The point count and the segment count (field 10) are written only on the first row
            // of each tendon. The rows after it leave those fields blank.
            TableData[RowStart + 1] = (k == 0)
                                        ? PointNameArray.Length.ToString()
                                        : "";
            // The point name follows the same vertex index as X and Y below.
            TableData[RowStart + 2] = PointNameArray[indice1].ToString();
            TableData[RowStart + 3] = ControlValue.ToString();
            TableData[RowStart + 4] = IsSegmentStart ? "Straight" : "";
            TableData[RowStart + 5] = IsSegmentStart ? "2" : "";
            TableData[RowStart + 6] = "";
            TableData[RowStart + 7] = IsSegmentStart ? "1" : "2";
            // X and Y come from the same vertex index. Indice1 stays below n, so it cannot run
            // past DataPointArray as long as the Vertices branch has as many points as the
            // PointName branch.
            TableData[RowStart + 8] = DataPointArray[indice1].Value.X.ToString();
            TableData[RowStart + 9] = DataPointArray[indice2].Value.Y.ToString();
            TableData[RowStart + 10] = (k == 0)
                                         ? (PointNameArray.Length - 1).ToString()
                                         : "";
            TableData[RowStart + 11] = (k == 0) ? DatumOffset.ToString() : "";
            TableData[RowStart + 12] = (k == 0) ? "Spine" : "";
            TableData[RowStart + 13] = IsInSpan ? ControlID.ToString() : "";
            TableData[RowStart + 14] = IsInSpan ? "Spine" : "";
            TableData[RowStart + 15] = IsInSpan ? "Reverse Parabola" : "";
            // ControlPT / (n - 1) rises evenly to 1 across the span rows. With 4 points, rows 0 to
            // 2 get 1/3, 2/3 and 1.
            TableData[RowStart + 16] = IsInSpan
                                         ? (ControlPT / (PointNameArray.Length - 1d)).ToString()
                                         : "";
            // A, B and C are multiplied by the segment-length value at index k, so they act as
            // fractions of that length. DataSegmentArray is indexed by k, which means the Curve
            // Length branch needs at least n - 1 values.
            TableData[RowStart + 17] = IsInSpan
                                         ? (DataSegmentArray[k].Value * A).ToString()
                                         : "";
            TableData[RowStart + 18] = IsInSpan
                                         ? (DataSegmentArray[k].Value * B).ToString()
                                         : "";
            TableData[RowStart + 19] = IsInSpan
                                         ? (DataSegmentArray[k].Value * C).ToString()
                                         : "";
            TableData[RowStart + 20] = "";
            // ZL, ZC and ZR are the same on every span row. ZD and field 23 are always left blank
            // here.
            TableData[RowStart + 21] = IsInSpan ? ZL.ToString() : "";
            TableData[RowStart + 22] = IsInSpan ? ZC.ToString() : "";
            TableData[RowStart + 23] = "";
            TableData[RowStart + 24] = IsInSpan ? ZR.ToString() : "";
            // The layer is only written on the first row of each tendon.
            TableData[RowStart + 25] = (k == 0) ? Layer : "";
          }
        }

        #endregion

        // Setup the table with new assignments
        ret = _Model.DatabaseTables.SetTableForEditingArray(TableName,
                                                            ref TableVersion,
                                                            ref FieldKeyList,
                                                            numberOfRecords,
                                                            ref TableData);

        // Lanzar las advertencias y errores de la edición de las entradas de la tabla
        ret = _Model.DatabaseTables.ApplyEditedTables(FillImportLog,
                                                      ref NumberFatalErrors,
                                                      ref NumberErrors,
                                                      ref NumberWarnings,
                                                      ref NumberInfoMessages,
                                                      ref ImportLog);

        // The return code of ApplyEditedTables and its counts of fatal errors and errors are
        // checked. The import log is filled in but never reported.
        if (ret != 0 || NumberFatalErrors + NumberErrors > 0)
        {
          Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
          return;
        }

        // Refresh the view of the model
        ret = _Model.View.RefreshView(0, true);
        // The model is only passed to the output after a successful apply and refresh. When
        // Execute is false, the output stays empty.
        DA.SetData(0, _Model);
      }
    }
  }
}
