/*
 * Grasshopper component that registers a license through cLicenseUndefined and shows its status.
 * Its four inputs, a Register toggle and product, order and serial text, are built from parallel
 * lists. When those inputs are unconnected, SolveInstance wires a false toggle and three panels
 * holding placeholder text. Registration runs only while Register is true, and a successful check
 * afterwards sets MyCategoryIcon.typeLicense to "PRO", the flag other components compare against
 * "free".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ControlRBU;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using GH_SAFE.Properties;

namespace GH_SAFE
{
    public class LicenceRegister : GH_Component
    {
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        /// <summary>
        /// Initializes a new instance of the LicenceRegister class.
        /// </summary>
        public LicenceRegister()
          : base("Licence Register", "LR", "Use this component to register your license or to see the status of your license", "CondorShell", "Help")
        {
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("5d36e517-fd4c-4a51-afb0-25b2a344add9"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.CondorShellMainLogopx;
            }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Row i is paired with typeVar[i], so both lists must stay aligned.
            List<List<string>> inputList = new List<List<string>>{
                new List<string>{ "Register", "R", "Press the boolean toggle to register" },
                new List<string>{ "Product Number", "PN", "Insert your product number from the email you received" },
                new List<string>{ "Order Number", "ON", "Insert your product order number from the email you received" },
                new List<string>{ "Serial Number", "SN", "Insert your serial number from the email you received" },
                
        };
            List<string> typeVar = new List<string> { "bool", "string", "string", "string" };

            for (int i = 0; i < inputList.Count; i++)
            {

                if ("bool" == typeVar[i])
                {
                    pManager.AddBooleanParameter(inputList[i][0], inputList[i][1], inputList[i][2], GH_ParamAccess.item);
                    Param_Boolean param = (Param_Boolean)pManager[i];
                    param.PersistentData.Append(new GH_Boolean(false));
                }
                else if ("string" == typeVar[i])
                {
                    pManager.AddTextParameter(inputList[i][0], inputList[i][1], inputList[i][2], GH_ParamAccess.item);
                    Param_String param = (Param_String)pManager[i];
                    // This text default applies only while the input has no source, and
                    // SolveInstance normally wires a panel first.
                    param.PersistentData.Append(new GH_String("This is a Test"));
                }
            }

        }


        /// <summary>
        /// Because this is async void, the caller cannot await it and the check completes after
        /// registration has returned; on success typeLicense becomes an empty string, which no
        /// longer equals "free".
        /// </summary>
        protected override async void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("License Status", "LS", "License status", GH_ParamAccess.list);
            bool ok = await cLicenseUndefined.check();
            if (ok)
            {
                MyCategoryIcon.typeLicense = "";
            }
        }

        protected override async void SolveInstance(IGH_DataAccess DA)
        {
            Component = this;
            GrasshopperDocument = OnPingDocument();
            // Each empty input gets a widget through Herramientas.CapsulasDeAsistencia: a false
            // toggle on input 0 and panels with placeholder text on inputs 1 to 3.
            if (Component.Params.Input[0].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
            if (Component.Params.Input[1].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("<PRODUCT_NUMBER>", ref Component, ref GrasshopperDocument, 1); }
            if (Component.Params.Input[2].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("<ORDER_NUMBER>", ref Component, ref GrasshopperDocument, 2); }
            if (Component.Params.Input[3].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("<SERIAL_NUMBER>", ref Component, ref GrasshopperDocument, 3); }

            bool Register = false;
            // Any failed read ends the solve before registration and before the info output.
            if (!DA.GetData(0, ref Register)) return;

            string Product = "";
            if (!DA.GetData(1, ref Product)) { return; }

            string Order = "";
            if (!DA.GetData(2, ref Order)) { return; }

            string Serie = "";
            if (!DA.GetData(3, ref Serie)) { return; }

            if (Register)
            {
                // Registration is awaited before the check so the check sees its result;
                // typeLicense is only raised to "PRO" here and never lowered.
                await cLicenseUndefined.register(Product, Order, Serie);
                bool ok = await cLicenseUndefined.check();
                if (ok)
                {
                    MyCategoryIcon.typeLicense = "PRO";
                }
            }
            // The info is read whether or not Register is true, so the component also reports
            // status without registering.
            string[] infoLicense = cLicenseUndefined.Info();
            DA.SetDataList(0, infoLicense);


        }
    }
}
