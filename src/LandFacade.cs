/*
 * Declares an empty class whose constructor does nothing.
 */
using CoreFramework;
using UnityEngine;
using LuaFramework;
using DG.Tweening;
using AppConst = LuaFramework.AppConst;

public class LandFacade
{
	public LandFacade()
	{}
}
