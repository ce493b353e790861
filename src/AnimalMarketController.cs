/*
 * Declares an empty controller type with a constructor that does nothing.
 */
using CoreFramework;
using UnityEngine;
using LuaFramework;
using DG.Tweening;
using AppConst = LuaFramework.AppConst;

public class AnimalMarketController : Controller
{
	public AnimalMarketController()
	{}
}
