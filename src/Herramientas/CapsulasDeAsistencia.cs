/*
 * Static helpers for Grasshopper components. ParamPanel, NumberSlider, ParamBoolean and ParamList
 * each create a canvas object holding a default value and place it to the left of a chosen input.
 * Each then adds the object to the document, connects it as that input's source and collects data
 * at once. A second group casts an input registered through pManager to its parameter class and
 * appends a persistent default. VerifyAcceptEULA keeps the EULA acceptance as the first line of a
 * text file and creates the folder and file on first read.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;

namespace Herramientas
{
    public class CapsulasDeAsistencia
    {
        public static void ParamPanel(string panelContent, ref IGH_Component Component,
            ref GH_Document GrasshopperDocument, int index)
        {
            // Layout is computed first so the input pivots read next reflect the component's
            // current position on the canvas.
            Component.Attributes.PerformLayout();

            // The new object is placed 300 units left of and 10 units above the input pivot, with
            // both values truncated to int. For example, a pivot of (500.7, 200) gives (200, 190).
            var pivX = (int)Component.Params.Input[index].Attributes.Pivot.X - 300;
            var pivY = (int)Component.Params.Input[index].Attributes.Pivot.Y - 10;

            var panel = new GH_Panel();

            panel.CreateAttributes();
            var wid = 120;
            var hei = 12;
            // An initial 120 by 12 box is set, and its corner is used again as the pivot on the
            // next line.
            panel.Attributes.Bounds = new RectangleF(pivX, pivY, wid, hei); // includes Bounds and rectangle
            panel.Attributes.Pivot = new PointF(pivX, pivY);
            panel.Attributes.ExpireLayout();

            panel.UserText = panelContent;

            // Passing int.MaxValue as the index places the object at the end of the document's
            // object list.
            GrasshopperDocument.AddObject(panel, false, int.MaxValue);
            // Connecting the object and calling CollectData right away makes its value the input's
            // data without waiting for a later solve.
            Component.Params.Input[index].AddSource(panel);
            Component.Params.Input[index].CollectData();
        }

        public static void NumberSlider(double sliderValue, double sliderMinValue, double sliderMaxValue,
            ref IGH_Component Component, ref GH_Document GrasshopperDocument, int index)
        {
            Component.Attributes.PerformLayout();

            var pivX = (int)Component.Params.Input[index].Attributes.Pivot.X - 300;
            var pivY = (int)Component.Params.Input[index].Attributes.Pivot.Y - 10;

            var numberSlider = new GH_NumberSlider();
            // The init code takes the form min<value<max, so values 0, 5 and 10 give "0<5<10".
            numberSlider.SetInitCode($"{sliderMinValue}<{sliderValue}<{sliderMaxValue}");
            numberSlider.CreateAttributes();
            numberSlider.Attributes.Pivot = new PointF(pivX, pivY);
            numberSlider.Attributes.ExpireLayout();

            GrasshopperDocument.AddObject(numberSlider, false, int.MaxValue);
            Component.Params.Input[index].AddSource(numberSlider);
            Component.Params.Input[index].CollectData();
        }

        public static void ParamBoolean(bool boolContent, ref IGH_Component Component, ref GH_Document GrasshopperDocument,
            int index)
        {
            Component.Attributes.PerformLayout();

            var pivX = (int)Component.Params.Input[index].Attributes.Pivot.X - 300;
            var pivY = (int)Component.Params.Input[index].Attributes.Pivot.Y - 10;

            GH_BooleanToggle toggle = new GH_BooleanToggle();

            toggle.CreateAttributes();
            toggle.Attributes.Pivot = new PointF(pivX, pivY);
            toggle.Attributes.ExpireLayout();
            // The value is set before the toggle is added to the document, so its first output is
            // boolContent.
            toggle.Value = boolContent;

            GrasshopperDocument.AddObject(toggle, false, int.MaxValue);
            Component.Params.Input[index].AddSource(toggle);
            Component.Params.Input[index].CollectData();
        }

        public static void ParamList(System.Collections.Generic.List<string> listContent, int listStartValue,
            int posItem, ref IGH_Component Component, ref GH_Document GrasshopperDocument, int index)
        {
            var valueList = new GH_ValueList();
            valueList.CreateAttributes();
            valueList.ListMode = GH_ValueListMode.DropDown;

            Component.Attributes.PerformLayout();

            var pivX = (int)Component.Params.Input[index].Attributes.Pivot.X - 300;
            var pivY = (int)Component.Params.Input[index].Attributes.Pivot.Y - 10;

            valueList.Attributes.Pivot = new PointF(pivX, pivY);
            // Clears any items the new list holds, so only the supplied entries remain.
            valueList.ListItems.Clear();
            var items = new System.Collections.Generic.List<GH_ValueListItem>();

            // Each item's value is its position plus listStartValue, written as text. With a start
            // value of 1, the third item outputs "3".
            for (var i = 0; i < listContent.Count; i++)
                items.Add(new GH_ValueListItem(listContent[i], (i + listStartValue).ToString()));

            valueList.ListItems.AddRange(items);
            // posItem counts positions in the list, not item values. With posItem 5 and a start
            // value of 1, the sixth item is selected and it outputs "6".
            valueList.SelectItem(posItem);

            GrasshopperDocument.AddObject(valueList, false, int.MaxValue);
            Component.Params.Input[index].AddSource(valueList);
            Component.Params.Input[index].CollectData();
        }

        /// <summary>
        /// Appends the default to the persistent data of the input at the given index, which must
        /// be of the matching parameter type.
        /// </summary>
        public static void ParamBoleanoPersistente(GH_Component.GH_InputParamManager pManager, int index, bool value)
        {
            ((Param_Boolean)pManager[index]).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(value));
        }

        /// <summary>
        /// As with the other pManager helpers, the cast throws InvalidCastException if the input at
        /// index was registered as a different parameter type.
        /// </summary>
        public static void ParamObject(GH_Component.GH_InputParamManager pManager, int index)
        {
            ((Param_GenericObject)pManager[index]).PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
        }

        public static void ParamConEntero(GH_Component.GH_InputParamManager pManager, int index, int value)
        {
            ((Param_Integer)pManager[index]).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(value));
        }

        public static void ParamConTexto(GH_Component.GH_InputParamManager pManager, int index, string value)
        {
            ((Param_String)pManager[index]).PersistentData.Append(new Grasshopper.Kernel.Types.GH_String(value));
        }

        public static void ParamConNumero(GH_Component.GH_InputParamManager pManager, int index, double value)
        {
            ((Param_Number)pManager[index]).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(value));
        }
    }   

/// <summary>
/// Stores the acceptance flag as plain text on the first line of one file, and the caller compares
/// it against strings such as "no".
/// </summary>
public class VerifyAcceptEULA
    {
        private static string dir = @"c:\ProgramData\GALDETOR\Licenses\";
        private static string FILE_NAME = dir + "AcceptEULA.txt";

        public static string ReadAcceptEULA()
        {          
            // The folder is created first because the StreamWriter in ModifyAcceptEULA cannot
            // create missing directories.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            
            // On the first read the file is created containing "no", so the flag reads as not
            // accepted until ModifyAcceptEULA writes a different value.
            if(!File.Exists(FILE_NAME))
            {
                ModifyAcceptEULA("no");
            }

            StreamReader streamReader = new StreamReader(FILE_NAME);
            
            // Only the first line is returned, and for an empty file ReadLine returns null.
            string text = streamReader.ReadLine();
            streamReader.Close();

            return text;
        }

        public static void ModifyAcceptEULA(string modifyText)
        {
            // The false argument overwrites the file instead of appending, so the file always
            // holds just the latest value on one line.
            StreamWriter streamWriter = new StreamWriter(FILE_NAME, false);
            streamWriter.WriteLine($"{modifyText}");
            streamWriter.Close();
        }
    }
}
