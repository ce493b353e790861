/*
 * Looks up sprites by name, first in a map built lazily from an inspector-filled sprite list and
 * then, on a miss, inside the UI asset bundles. The first lookup triggers Init, which fills the
 * map and keeps the object across scene loads. ClearNull, Unique and Search are maintenance
 * helpers that tidy or query spriteList itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LuaFramework;
using UnityEngine;

public class SpriteFactory : MonoSingleton<SpriteFactory>
{
    public Dictionary<string, Sprite> nameSpriteMap = new Dictionary<string, Sprite>();
    public List<Sprite> spriteList;

    public string pngPath;
    public string searchTarget;
    public string removeSuffix;
    public string removePrefix;

    void Init()
    {
        //建立名称到索引影射表防止名称重复的图片
        foreach (var item in spriteList)
        {
            if (item != null)
            {
                try
                {
                    // When two sprites share a name, the earlier one in the list wins and the
                    // later ones are skipped.
                    if (!nameSpriteMap.ContainsKey(item.name))
                    {
                        nameSpriteMap.Add(item.name,item);
                    }
                }
                catch (Exception)
                {
                    Debuger.Log(string.Format("same key {0}  1stIndex {1} 2ndIndex {2}",item.name, spriteList.IndexOf(item),spriteList.LastIndexOf(item)));
                }
            }
        }
        DontDestroyOnLoad(gameObject);
        // Blanks the maintenance fields once the map is built.
        pngPath = "";
        searchTarget = "";
        removeSuffix = "";
        removePrefix = "";
    }

    public Sprite GetSpriteByName(string fileName)
    {
        // An empty map, including one built from a list with no non-null sprites, makes Init run
        // again on every call.
        if(nameSpriteMap.Count == 0)
            Init();
        try
        {
            Sprite target;
            if (nameSpriteMap.TryGetValue(fileName, out target))
            {
                return target;
            }
            else
            {
                Debuger.LogWarning("Invalid Sprite Name:" + fileName);
                // Sprites found in bundles are not added to the map, so each later request for the
                // same name searches the bundles again.
                target = GetFindSpriteByName(fileName);
            }
            return target;
        }
        catch (Exception e)
        {
            Debuger.Log(string.Format("{0} : {1}", e.Message, fileName));
            
            return null;
        }

    }

    static LuaFramework.ResourceManager resourceManager { get { return ResMgr.Instance.resourceManager; } }

    /// <summary>
    ///  查询图片资源
    /// </summary>
    /// <param name="fileName"> 图集资源名字 </param>
    /// <returns> 图片对象 </returns>
    public Sprite GetFindSpriteByName(string fileName)
    {
        Sprite sprite = null;
        // The loop does not stop at a match, so if several bundles contain the name, the last one
        // in UIABNames supplies the sprite.
        GameManager.UIABNames.ForEach(uiABName =>
        {
            if(resourceManager.LoadAssetBundle(uiABName).Contains(fileName))
            {
                sprite = resourceManager.LoadAsset<Sprite>(uiABName, fileName);
            }
        });
        return sprite;
    }
    public void ClearNull()
    {
        spriteList.ClearNull();
    }
    
    public void Unique()
    {
        spriteList = spriteList.Distinct().ToList();
    }
    
    public void Search()
    {
        List<Sprite> list = spriteList.FindAll(sprite =>
                                               sprite != null && sprite.name == searchTarget);
        bool isExist = list != null && list.Count > 0;
        Debuger.Log("Exist:"+isExist);
        if(isExist) 
        Debuger.Log("count:"+list.Count);
    }
}
