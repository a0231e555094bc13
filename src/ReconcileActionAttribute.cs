/*
 * Field attribute that records which ReconcileBehaviour applies to that field, readable through
 * Behaviour.
 */
using System;
using WelmeRa;
using UnityEngine;

[AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
public class ReconcileActionAttribute : Attribute
{
	public ReconcileActionAttribute( ReconcileBehaviour reconcileBehaviour )
	{
		Behaviour = reconcileBehaviour;
	}

	public ReconcileBehaviour Behaviour { get; private set; }
}
