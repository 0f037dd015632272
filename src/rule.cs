/*
 * Declares a MonoBehaviour holding only the nested enum eTAB, NONE through MODE_5.
 */
using System.Collections;
using UnityEngine;

namespace global_data
{
	public class rule : MonoBehaviour
	{
		public enum eTAB
		{
			NONE,
			MODE_1,
			MODE_2,
			MODE_3,
			MODE_4,
			MODE_5,
		}

	}
}
