/*
 * Is a concrete BaseInput with no behaviour of its own; all button and axis state comes from the
 * base class.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class AIBasicInput : BaseInput
	{
		public AIBasicInput()
		{
		}
	}
}
