using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Rules of the engine stand-in that the game relies on.</summary>
public sealed class EngineTests : IDisposable
{
    const float Step = 1f / 30f;

    public EngineTests() { Host.Reset(); }

    public void Dispose() { Host.Reset(); }

    public sealed class Probe : MonoBehaviour
    {
        public Probe other;
        public Transform external;
        public List<Probe> probes = new List<Probe>();
        public Slot slot = new Slot();
        [NonSerialized] public int notCopied = 5;
        public readonly List<string> log = new List<string>();

        void Awake() { log.Add("Awake"); }
        void OnEnable() { log.Add("OnEnable"); }
        void Start() { log.Add("Start"); }
        void Update() { log.Add("Update"); }
        void OnDisable() { log.Add("OnDisable"); }
        void OnDestroy() { log.Add("OnDestroy"); }
    }

    [Serializable]
    public sealed class Slot
    {
        public int count;
        public Probe owner;
    }

    public sealed class Runner : MonoBehaviour
    {
        public readonly List<string> log = new List<string>();
    }

    static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    [Fact]
    public void DestroyTakesEffectAtTheEndOfTheFrameAndThenTheObjectEqualsNull()
    {
        Probe probe = Make<Probe>("probe");
        GameObject go = probe.gameObject;
        GameObject child = new GameObject("child");
        child.transform.SetParent(probe.transform);
        Host.Frame(Step);

        UnityEngine.Object.Destroy(go);
        Assert.True(probe != null);
        Assert.DoesNotContain("OnDestroy", probe.log);

        Host.Frame(Step);
        Assert.True(probe == null);
        Assert.True(go == null);
        Assert.False(child);
        Assert.Equal(new[] { "OnDisable", "OnDestroy" }, probe.log.GetRange(probe.log.Count - 2, 2));
        Assert.Null(GameObject.Find("probe"));
    }

    [Fact]
    public void DestroyWithADelayWaitsForScaledTime()
    {
        Probe probe = Make<Probe>("probe");
        GameObject go = probe.gameObject;
        Time.timeScale = 0.5f;
        UnityEngine.Object.Destroy(probe, 0.1f);
        for (int i = 0; i < 5; i++) Host.Frame(Step);
        Assert.True(probe != null);
        for (int i = 0; i < 2; i++) Host.Frame(Step);
        Assert.True(probe == null);
        Assert.True(go != null);
        Assert.Null(go.GetComponent<Probe>());
    }

    [Fact]
    public void LifecycleRunsAwakeAndOnEnableAtAddAndStartBeforeTheFirstUpdate()
    {
        Probe probe = Make<Probe>("probe");
        Assert.Equal(new[] { "Awake", "OnEnable" }, probe.log);
        Host.Frame(Step);
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update" }, probe.log);

        probe.gameObject.SetActive(false);
        Host.Frame(Step);
        Assert.Equal("OnDisable", probe.log[probe.log.Count - 1]);
        probe.gameObject.SetActive(true);
        Assert.Equal("OnEnable", probe.log[probe.log.Count - 1]);
    }

    [Fact]
    public void InstantiateCopiesTheHierarchyAndPointsInternalReferencesAtTheCopies()
    {
        Transform outside = new GameObject("outside").transform;
        Probe root = Make<Probe>("root");
        Probe child = Make<Probe>("child");
        child.transform.SetParent(root.transform);
        root.other = child;
        root.external = outside;
        root.probes.Add(child);
        root.slot.count = 3;
        root.slot.owner = root;
        root.notCopied = 9;

        Probe copy = UnityEngine.Object.Instantiate(root);

        Assert.Equal("root(Clone)", copy.name);
        Assert.Equal(new[] { "Awake", "OnEnable" }, copy.log);
        Probe copiedChild = copy.transform.Find("child").GetComponent<Probe>();
        Assert.NotSame(child, copiedChild);
        Assert.Same(copiedChild, copy.other);
        Assert.Same(copiedChild, copy.probes[0]);
        Assert.NotSame(root.probes, copy.probes);
        Assert.Same(outside, copy.external);
        Assert.NotSame(root.slot, copy.slot);
        Assert.Equal(3, copy.slot.count);
        Assert.Same(copy, copy.slot.owner);
        Assert.Equal(5, copy.notCopied);
    }

    [Fact]
    public void ANestedCoroutineIsWaitedForAndWaitForSecondsUsesScaledTime()
    {
        Runner runner = Make<Runner>("runner");
        IEnumerator Inner()
        {
            runner.log.Add("inner start");
            yield return new WaitForSeconds(0.2f);
            runner.log.Add("inner end");
        }
        IEnumerator Outer()
        {
            yield return Inner();
            runner.log.Add("after nested");
            yield return runner.StartCoroutine(Inner());
            runner.log.Add("after started");
        }

        Coroutine outer = runner.StartCoroutine(Outer());
        Assert.Equal(new[] { "inner start" }, runner.log);
        for (int i = 0; i < 5; i++) Host.Frame(Step);
        Assert.Equal(new[] { "inner start" }, runner.log);
        for (int i = 0; i < 3; i++) Host.Frame(Step);
        Assert.Equal(new[] { "inner start", "inner end", "after nested", "inner start" }, runner.log);
        for (int i = 0; i < 10; i++) Host.Frame(Step);
        Assert.Equal("after started", runner.log[runner.log.Count - 1]);
    }

    [Fact]
    public void StopAllCoroutinesFromInsideACoroutineStillLetsANewOneStart()
    {
        Runner runner = Make<Runner>("runner");
        IEnumerator Ticker(string tag)
        {
            while (true)
            {
                runner.log.Add(tag);
                yield return null;
            }
        }
        IEnumerator Restart()
        {
            yield return null;
            runner.StopAllCoroutines();
            runner.StartCoroutine(Ticker("new"));
            runner.log.Add("restart went on");
        }

        runner.StartCoroutine(Ticker("old"));
        runner.StartCoroutine(Restart());
        Host.Frame(Step);
        Host.Frame(Step);
        Host.Frame(Step);
        Assert.Equal(new[] { "old", "old", "new", "restart went on", "new", "new" }, runner.log);

        runner.gameObject.SetActive(false);
        runner.gameObject.SetActive(true);
        int count = runner.log.Count;
        Host.Frame(Step);
        Assert.Equal(count, runner.log.Count);
    }

    [Fact]
    public void BundlePrefabBindsPathReferencesAndIsNotLiveUntilInstantiated()
    {
        string file = Path.Combine(Path.GetTempPath(), "bundle-" + Guid.NewGuid().ToString("N"));
        File.WriteAllText(file, @"{
  ""Panel"": {
    ""name"": ""Panel"",
    ""components"": [{""$type"": ""EngineTests+Probe"", ""other"": ""@Body/Part"", ""external"": ""@Body"",
                      ""probes"": [""@Body/Part"", ""@""], ""slot"": {""count"": 2, ""owner"": ""@""}}],
    ""children"": [
      {""name"": ""Body"", ""localPosition"": {""x"": 1, ""y"": 2, ""z"": 0},
       ""children"": [{""name"": ""Part"", ""active"": false, ""components"": [{""$type"": ""EngineTests+Probe""}]}]}
    ]
  },
  ""notes"": ""hello""
}");
        try
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(file);
            Assert.Equal("hello", bundle.LoadAsset<TextAsset>("notes").text);
            GameObject prefab = bundle.LoadAsset<GameObject>("Panel");
            Probe probe = prefab.GetComponent<Probe>();
            Probe part = prefab.transform.Find("Body/Part").GetComponent<Probe>();
            Assert.Empty(probe.log);
            Assert.Same(part, probe.other);
            Assert.Same(prefab.transform.Find("Body"), probe.external);
            Assert.Equal(new[] { part, probe }, probe.probes);
            Assert.Same(probe, probe.slot.owner);
            Assert.Equal(new Vector3(1, 2, 0), probe.external.localPosition);
            Assert.Null(GameObject.Find("Panel"));

            Probe copy = UnityEngine.Object.Instantiate(prefab).GetComponent<Probe>();
            Assert.Equal(new[] { "Awake", "OnEnable" }, copy.log);
            Assert.Empty(copy.other.log);
            Assert.Same(copy.transform.Find("Body/Part").gameObject, copy.other.gameObject);
            Assert.Same(GameObject.Find("Panel(Clone)"), copy.gameObject);
            Assert.Null(bundle.LoadAsset<GameObject>("missing"));
            Assert.Null(AssetBundle.LoadFromFile(file));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void ExceptionsInUpdateAreLoggedAndTheFrameGoesOn()
    {
        Runner runner = Make<Runner>("runner");
        Probe probe = Make<Probe>("probe");
        IEnumerator Fail()
        {
            yield return null;
            throw new InvalidOperationException("boom");
        }
        var logged = new List<LogType>();
        Application.LogCallback callback = (condition, stack, type) => logged.Add(type);
        Application.logMessageReceived += callback;
        try
        {
            runner.StartCoroutine(Fail());
            Host.Frame(Step);
            Host.Frame(Step);
        }
        finally
        {
            Application.logMessageReceived -= callback;
        }
        Assert.Contains(LogType.Exception, logged);
        Assert.Equal(2, probe.log.FindAll(s => s == "Update").Count);
    }
}
