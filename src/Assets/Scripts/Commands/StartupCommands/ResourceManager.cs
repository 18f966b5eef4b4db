using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Looks up assets by resource name: the init commands register each name with its path under Resources/.
/// InstantiateByName makes a live copy of a prefab (placed at a local position under the given parent);
/// resources registered as pooled are reused: ReturnToPool hides an instance (in a pool kept across scene loads)
/// until it is asked for again, and Prewarm fills the pools in advance.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
    private const int _PREWARM_COUNT = 5;

    private Dictionary<string, string> _paths = new Dictionary<string, string>();
    private List<string> _resourceNames = new List<string>();
    private HashSet<string> _pooledResources = new HashSet<string>();

    private Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
    private Dictionary<string, List<GameObject>> _pools = new Dictionary<string, List<GameObject>>();
    private Dictionary<GameObject, string> _pooledInstances = new Dictionary<GameObject, string>();
    private GameObject _poolContainer;

    public List<string> resourceNames
    {
        get { return new List<string>(_resourceNames); }
    }

    public void RegisterResource(string name, string path, bool pooled = false)
    {
        if (!_paths.ContainsKey(name))
        {
            _resourceNames.Add(name);
        }

        _paths[name] = path;
        _prefabs.Remove(name);

        if (pooled)
        {
            _pooledResources.Add(name);
        }
        else
        {
            _pooledResources.Remove(name);
        }
    }

    public bool ResourceExists(string name)
    {
        return name != null && _paths.ContainsKey(name);
    }

    /// <summary>
    /// The asset itself (a material, texture, text, animator controller, ...), not a copy.
    /// </summary>
    public Object GetRawByName(string name)
    {
        if (!ResourceExists(name))
        {
            Debug.LogError("ResourceManager: unknown resource [" + name + "]");
            return null;
        }

        return Resources.Load(_paths[name]);
    }

    /// <summary>
    /// The prefab (a template, not a live object).
    /// </summary>
    public GameObject GetByName(string name)
    {
        if (!ResourceExists(name))
        {
            Debug.LogError("ResourceManager: unknown resource [" + name + "]");
            return null;
        }

        GameObject prefab;
        if (!_prefabs.TryGetValue(name, out prefab) || prefab == null)
        {
            prefab = Resources.Load<GameObject>(_paths[name]);
            _prefabs[name] = prefab;
        }

        return prefab;
    }

    public GameObject InstantiateByName(string name, Vector3 position = default(Vector3), GameObject parent = null, Quaternion? rotation = null)
    {
        GameObject prefab = GetByName(name);
        if (prefab == null)
        {
            return null;
        }

        GameObject instance = _TakeFromPool(name);
        bool reused = instance != null;
        if (instance == null)
        {
            instance = (GameObject)Object.Instantiate(prefab);

            if (_pooledResources.Contains(name))
            {
                _pooledInstances[instance] = name;
            }
        }

        Transform transform = instance.transform;
        transform.SetParent(parent != null ? parent.transform : null, false);
        if (parent == null && reused && instance.scene != SceneManager.GetActiveScene())
        {
            SceneManager.MoveGameObjectToScene(instance, SceneManager.GetActiveScene());
        }
        transform.localPosition = position;
        transform.localRotation = rotation.HasValue ? rotation.Value : prefab.transform.localRotation;

        return instance;
    }

    /// <summary>
    /// Loads the pooled resources and puts a few instances of each in their pool.
    /// </summary>
    public void Prewarm()
    {
        foreach (string name in _resourceNames)
        {
            if (!_pooledResources.Contains(name) || GetByName(name) == null)
            {
                continue;
            }

            List<GameObject> instances = new List<GameObject>();
            for (int i = 0; i < _PREWARM_COUNT; i++)
            {
                instances.Add(InstantiateByName(name));
            }
            foreach (GameObject instance in instances)
            {
                ReturnToPool(instance);
            }
        }
    }

    public void ReturnToPool(GameObject instance)
    {
        if (instance == null)
        {
            return;
        }

        string name;
        if (!_pooledInstances.TryGetValue(instance, out name))
        {
            Object.Destroy(instance);
            return;
        }

        instance.SetActive(false);
        instance.transform.SetParent(_GetPoolContainer().transform, false);

        List<GameObject> pool;
        if (!_pools.TryGetValue(name, out pool))
        {
            pool = new List<GameObject>();
            _pools[name] = pool;
        }

        if (!pool.Contains(instance))
        {
            pool.Add(instance);
        }
    }

    private GameObject _TakeFromPool(string name)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(name, out pool))
        {
            return null;
        }

        while (pool.Count > 0)
        {
            GameObject instance = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);

            // an instance taken out of the pool goes with the scene it was put in
            if (instance != null)
            {
                instance.SetActive(true);
                return instance;
            }

            _pooledInstances.Remove(instance);
        }

        return null;
    }

    private GameObject _GetPoolContainer()
    {
        if (_poolContainer == null)
        {
            _poolContainer = new GameObject("ResourcePool");
            Object.DontDestroyOnLoad(_poolContainer);
        }
        return _poolContainer;
    }
}
