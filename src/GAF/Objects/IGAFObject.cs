/*
 * Declares object kinds as bit flags that can be combined, and an object contract. That contract
 * sets up an object from its name, kind, player, manager and IDs, reloads it through a render
 * processor and applies state data.
 */
using UnityEngine;
using System;

using GAF.Core;
using GAF.Data;

namespace GAF.Objects
{
	[Flags]
	public enum ObjectType
	{
		Simple 		= 0x00,
		Mask		= 0x01,
		Masked		= 0x02,
		Filtered 	= 0x04,
		/// <summary>
		/// Complex is 0x06, with both the Masked and Filtered bits set; Simple is zero, so it
		/// carries no flag bits.
		/// </summary>
		Complex		= Masked | Filtered,
	};
	
	public interface IGAFObject : IComparable
	{
		void initialize(string _Name, ObjectType _Type, GAFBaseMovieClip _Player, GAFObjectsManager _Manager, uint _ObjectID, uint _AtlasElementID);
		
		void reload(GAFRenderProcessor _Processor);
		
		void updateToState(GAFObjectStateData _State, bool Refresh);
		void onDestroy();

		IGAFObjectProperties properties { get; }
		IGAFObjectSerializedProperties serializedProperties { get; }
	}
}
