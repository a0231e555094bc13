/*
 * Field attribute that expands one key into numbered variants, so key "Slot" with three variants
 * gives Slot0, Slot1 and Slot2.
 */
using System;
using System.Collections.Generic;
using WelmeRa;
using UnityEngine;

[AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
public class KeyVariantRangeAttribute : Attribute
{
	private uint count;

	public KeyVariantRangeAttribute( uint numVariants )
	{
		count = numVariants;
	}

	public string[] DecorateKey( string key )
	{
		List<string> decoratedKeys = new List<string>();
		// A count of zero yields an empty array.
		for( int i = 0; i < count; ++i )
		{
			decoratedKeys.Add( key + i );
		}
		return decoratedKeys.ToArray();
	}
}
