/*
 * Holds no state or behaviour; its constructor is empty.
 */
using Client;
using Utility.Export;
using UnityEngine;


namespace Client.Logic
{
    class BattleManager
    {
        public BattleManager()
        {
			
        }
	}
}
