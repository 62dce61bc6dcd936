using UnityEngine;
using Client.UI.UICommon;

namespace Client.UI
{
	public class DlgBackGround : DlgBase<DlgBackGround, DlgBackGroundBehaviour>
	{
		public override string fileName 
		{ 
			get { return "DlgBackGround"; }
		}
        
		public override int layer 
		{
#if UNITY_EDITOR
            get { return (int)EnumDialogLayer.Forward; }        //如果dialog的show函数内直接SetVisible失败,是因为这里的layer被改过
#else
            get { return (int)EnumDialogLayer.BackGround; }        //如果dialog的show函数内直接SetVisible失败,是因为这里的layer被改过
#endif
			}

        public override uint Type {

            get { return (uint)EnumDlgType.eDlgType_AllState; }
        }

		public override void Init ()
		{
			
		}

		public override void Reset ()
		{
		}

		public override void RegisterEvent ()
		{
		}
	};
}
