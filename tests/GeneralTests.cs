using System.Linq;
using Grasshopper;
using SAFEv1;
using Xunit;

namespace GH_SAFE.Tests
{
    public class GeneralTests
    {
        [Fact]
        public void LoadRegistersCategoryAndStartsWithEulaNotAccepted()
        {
            Host.FirstLoad();
            Assert.NotNull(Instances.ComponentServer.GetCategoryIcon("CondorShell"));
            Assert.Equal("CDS", Instances.ComponentServer.GetCategoryShortName("CondorShell"));
            Assert.Equal('C', Instances.ComponentServer.GetCategorySymbolName("CondorShell"));
            Assert.Equal("no", MyCategoryIcon.typeEULA);
            Assert.Equal("free", MyCategoryIcon.typeLicense);
            foreach (var type in typeof(MyCategoryIcon).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Grasshopper.Kernel.GH_Component))))
            {
                var component = (Grasshopper.Kernel.GH_Component)System.Activator.CreateInstance(type);
                Assert.NotNull(component.Icon_24x24);
                Assert.Equal("CondorShell", component.Category);
            }

            var attach = new GralFunctions_AttachToInstance();
            Host.Solve(attach, (0, Host.Toggle(true)));
            Assert.Contains("You must accept the EULA to use this plugin", Host.Errors(attach));
            Assert.Empty(Host.Out(attach, 0));
        }

        [Fact]
        public void EulaAcceptStoresYesAndUnblocksComponents()
        {
            Host.FirstLoad();
            var refuse = new LicenseEULA();
            Host.Solve(refuse, (0, Host.Toggle(false)));
            Assert.Equal(new object[] { "no" }, Host.Out(refuse, 1));

            var eula = new LicenseEULA();
            Host.Solve(eula, (0, Host.Toggle(true)));
            Assert.Equal(new object[] { "yes" }, Host.Out(eula, 1));
            Assert.Equal("yes", Herramientas.VerifyAcceptEULA.ReadAcceptEULA());

            Host.StartInstance();
            var attach = new GralFunctions_AttachToInstance();
            Host.Solve(attach, (0, Host.Toggle(true)));
            Assert.Empty(Host.Errors(attach));
            Assert.IsType<cSapModel>(Host.Out(attach, 0).Single());

            // A later load reads the stored answer.
            new MyCategoryIcon().PriorityLoad();
            Assert.Equal("yes", MyCategoryIcon.typeEULA);
        }

        [Fact]
        public void LicenceRegisterReportsNotRegisteredAndStaysFree()
        {
            Host.Accepted();
            var register = new LicenceRegister();
            Host.Solve(register, (0, Host.Toggle(true)), (1, Host.Panel("1")), (2, Host.Panel("2")), (3, Host.Panel("3")));
            Assert.Contains(Host.Out(register, 0), s => ((string)s).Contains("not registered"));
            Assert.Equal("free", MyCategoryIcon.typeLicense);
        }

        [Fact]
        public void NewInstanceIsBlockedOnFreeVersion()
        {
            Host.Accepted();
            var newInstance = new GralFunctions_NewInstance();
            Host.Solve(newInstance, (0, Host.Toggle(true)));
            Assert.Contains("This component is not available in free version", Host.Errors(newInstance));
            Assert.Empty(Host.Out(newInstance, 0));
        }

        [Fact]
        public void NewInstanceStartsAModelInTheChosenUnits()
        {
            Host.Accepted();
            Host.Pro(() =>
            {
                var newInstance = new GralFunctions_NewInstance();
                Host.Solve(newInstance, (0, Host.Toggle(true)), (1, Host.Panel("6")));
                var model = Assert.IsType<cSapModel>(Host.Out(newInstance, 0).Single());
                Assert.Equal(eUnits.kN_m_C, model.GetPresentUnits());
                Assert.Same(model, new Helper().GetObject(Host.ProgID).SapModel);

                // Unwired, it wires its own value list (first entry, lb_in_F) and a false Execute.
                var unwired = new GralFunctions_NewInstance();
                Host.Solve(unwired);
                Assert.Empty(Host.Out(unwired, 0));
                Assert.Empty(Host.Errors(unwired));
            });
        }

        [Fact]
        public void AttachOutputsTheRunningModelOnlyWhenAsked()
        {
            Host.Accepted();
            cSapModel running = Host.StartInstance();
            var attach = new GralFunctions_AttachToInstance();
            Host.Solve(attach, (0, Host.Toggle(true)));
            Assert.Same(running, Host.Out(attach, 0).Single());

            var idle = new GralFunctions_AttachToInstance();
            Host.Solve(idle);
            Assert.Empty(Host.Out(idle, 0));
            Assert.Equal(1, idle.Params.Input[0].SourceCount);
        }
    }
}
