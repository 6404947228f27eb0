/*
 * Grasshopper component that records acceptance of the end user license agreement and reports the
 * current state. A true Accept input persists "yes" through VerifyAcceptEULA.ModifyAcceptEULA and
 * sets MyCategoryIcon.typeEULA, the flag the model components check before solving. A false input
 * changes nothing and only echoes the stored flag, so acceptance cannot be withdrawn from here.
 * The first output carries a fixed two-line notice and the second carries the flag value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Security.Cryptography;
using Herramientas;
using GH_SAFE.Properties;

namespace GH_SAFE
{
    public class LicenseEULA : GH_Component
    {
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        /// <summary>
        /// Initializes a new instance of the LicenseEULA class.
        /// </summary>
        public LicenseEULA()
          : base("EULA", "LR", "Use this component to accept the EULA of the component. If EULA is false (Not accepted), all CondorShell components will throw an error", "CondorShell", "Help")
        {
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("6eccd899-e9fd-4e34-89b6-b78be492f75e"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.GH_SAFE_MainLogo;
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

            // Kept parallel to typeVar; the string branch is never taken while the only entry is
            // "bool".
            List<List<string>> inputList = new List<List<string>>{
                new List<string>{ "Accept", "SSS", "Descripcion del componente" },

            };
            List<string> typeVar = new List<string> { "bool" };

            for (int i = 0; i < inputList.Count; i++)
            {

                if ("bool" == typeVar[i])
                {
                    pManager.AddBooleanParameter(inputList[i][0], inputList[i][1], inputList[i][2], GH_ParamAccess.item);
                    Param_Boolean param = (Param_Boolean)pManager[i];
                    // Defaults to false, so acceptance needs an explicit true.
                    param.PersistentData.Append(new GH_Boolean(false));
                }
                else if ("string" == typeVar[i])
                {
                    pManager.AddTextParameter(inputList[i][0], inputList[i][1], inputList[i][2], GH_ParamAccess.item);
                    Param_String param = (Param_String)pManager[i];
                    param.PersistentData.Append(new GH_String("This is a Test"));
                }
            }

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("EULA", "NM", "", GH_ParamAccess.list);
            pManager.AddGenericParameter("Info Accept EULA", "IEula", "", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Component = this;
            GrasshopperDocument = OnPingDocument();
            // An empty Accept input gets a false toggle wired through
            // Herramientas.CapsulasDeAsistencia.ParamBoolean.
            if (Component.Params.Input[0].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }

            bool Accept = false;
            if (!DA.GetData(0, ref Accept)) return;

            string ValueAccept = "";
            if (Accept)
            {
                
                // The value is persisted first, then the static flag is set, so components already
                // loaded see the change on their next solve.
                VerifyAcceptEULA.ModifyAcceptEULA("yes");
                MyCategoryIcon.typeEULA = "yes";
                ValueAccept = MyCategoryIcon.typeEULA;
            }
            else
            {
                // Echoes whatever PriorityLoad or an earlier acceptance stored.
                ValueAccept = MyCategoryIcon.typeEULA;
            }

            string[] InfoEULA = { "Please read our End User License Agreement in the link below:", "https://plugin-works.example/productos/condorshell-eula/" };
            DA.SetDataList(0, InfoEULA);
            DA.SetData(1, ValueAccept);


        }
    }
}
