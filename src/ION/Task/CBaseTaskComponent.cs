/*
 * Task component built on CBaseDecorator. StartUp, ShutDown and Execute pass straight to the base
 * class. Update is a per-tick hook that returns true unless a subclass overrides it.
 */
using ION.Engine;

namespace ION.Task
{
    public class CBaseTaskComponent : CBaseDecorator
    {
        public CBaseTaskComponent()
        {
        }

        public override bool StartUp()
        {
            return base.StartUp();
        }

        public override void ShutDown()
        {
            base.ShutDown();
        }

        public override bool Execute(CInstruction rInstruction)
        {
            return base.Execute(rInstruction);
        }

        public virtual bool Update(CShareTimer rTimer)
        {
            return true;
        }
    }
}
