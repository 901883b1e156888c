/*
 * Hands out one ResourceController per resource base name, keeping them in a static dictionary.
 * Each controller wraps a ResourceManager created for that name in the assembly that defines
 * ResourceController. Repeated GetInstance calls with the same name return the same instance.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace DAQ
{
  public class ResourceController
  {
    #region Member Variables

    static Dictionary<string, ResourceController> m_ResourceControllerMap = null;

    ResourceManager m_ResourceManager;

    #endregion


    #region construction / destruction / initialization

    ResourceController()
    {
    }

    void Init(String resourceFileBaseName)
    {
      m_ResourceManager = new ResourceManager(resourceFileBaseName, GetType().Assembly);
    }

    /// <summary>
    /// The static constructor runs before the first GetInstance call, so the map is always present
    /// when it is read.
    /// </summary>
    static ResourceController()
    {
      m_ResourceControllerMap = null;
      m_ResourceControllerMap = new Dictionary<string, ResourceController>();
    }

    /// <summary>
    /// The first call for a name creates and caches its controller; later calls return it. A null
    /// name makes the dictionary throw ArgumentNullException.
    /// </summary>
    public static ResourceController GetInstance(String resourceFileBaseName)
    {
      if (m_ResourceControllerMap.ContainsKey(resourceFileBaseName))
      {
        return (m_ResourceControllerMap[resourceFileBaseName]);
      }
      else
      {
        ResourceController resourceController = new ResourceController();
        resourceController.Init(resourceFileBaseName);
        m_ResourceControllerMap.Add(resourceFileBaseName, resourceController);
        return resourceController;
      }
    }
    #endregion

    public String GetStringResource(String key)
    {
      // ResourceManager.GetString returns null when the key is not found in the resources.
      return m_ResourceManager.GetString(key);
    }

    public Object GetObject(String key)
    {
      return m_ResourceManager.GetObject(key);
    }

  }
}
