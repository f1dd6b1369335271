/*
 * Keeps groups of parsed dependencies and reruns them when the attributes they read change.
 * Loading parses XML text, a module file or a path into named groups. It registers each dependency
 * under every attribute it checks and subscribes once to that attribute's ValueChanged event. A
 * change pushes the attribute onto a stack, and the outermost evaluation drains that stack, so
 * changes raised by a dependency's own execution are handled in the same loop rather than by
 * recursion. While paused, triggered and newly loaded dependencies are queued and run on Resume.
 */
using ArchitectureLayer.Architecture;
using System;
using System.Collections.Generic;
using System.Xml;
using DependenciesEngine.Loading;
using DependenciesEngine.Runtime;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using Dependency = DependenciesEngine.Runtime.Dependency;

namespace DependenciesEngine
{
    public class DependenciesEngine : FunctionalPort, IDependenciesEngine
    {
        /// <summary>
        /// When false, attribute changes and loads queue the affected dependencies in
        /// loadedWhilePaused instead of running them; Pause clears it and Resume sets it.
        /// </summary>
        private bool isActive;
        /// <summary>
        /// Dependencies per group name; for a new group the parser's own list object is stored, and
        /// later loads into the same group extend that list in place.
        /// </summary>
        readonly private Dictionary<string, List<Dependency>> dependencies;
        /// <summary>
        /// Reverse index from each checked attribute to the dependencies that read it; an attribute
        /// is a key exactly while this engine is subscribed to its ValueChanged event.
        /// </summary>
        readonly private Dictionary<IAttribute, List<Dependency>> impactedDependencies;
        /// <summary>
        /// Attributes whose changes still have to be propagated; because it is a stack, the most
        /// recently changed attribute is processed first.
        /// </summary>
        readonly private Stack<IAttribute> modifiedAttributes;
        /// <summary>
        /// True while a propagation loop is running, so nested change notifications only push onto
        /// modifiedAttributes and let the running loop pick them up.
        /// </summary>
        private bool evaluating;
        readonly private DataProvider dataProvider;
        /// <summary>
        /// Dependencies to run on Resume: both those loaded while paused and those triggered by
        /// attribute changes while paused.
        /// </summary>
        readonly private List<Dependency> loadedWhilePaused;
        private DependencyEngineBrick dependencyBrick;
        private const string DEPENDENCIES_SCHEMA_PATH = ".\\data\\schemas\\CommonFmk\\CommonDomain\\DependenciesEngine\\Dependencies.xsd";

        /// <summary>
        /// Accumulated wall-clock time spent in the load methods; it is measured outside the try
        /// blocks, so failed loads count too.
        /// </summary>
        private TimeSpan totalDuration = TimeSpan.Zero;

        public DependenciesEngine(IArchitectureElement owner) : base(owner)
        {
            dependencies = new Dictionary<string, List<Dependency>>();
            modifiedAttributes = new Stack<IAttribute>();
            impactedDependencies = new Dictionary<IAttribute, List<Dependency>>();
            isActive = true;
            dataProvider = new DataProvider();
            loadedWhilePaused = new List<Dependency>();
            evaluating = false;
            // The owner must be a DependencyEngineBrick, otherwise this cast throws; its Kernel
            // supplies the parser context, error reporting and file services.
            dependencyBrick = (DependencyEngineBrick) owner;
        }

        public void LoadDependencies(string dependenciesToLoad, bool enable)
        {
            LoadDependencies(dependenciesToLoad, enable, null);
        }
        
        /// <summary>
        /// Parses the XML text into groups, stores and indexes them, then runs each loaded
        /// dependency at once if the engine is active, or queues them for Resume. A parse or load
        /// failure is reported as a critical error rather than thrown.
        /// </summary>
        public void LoadDependencies(string dependenciesToLoad, bool enable, string groupId)
        {
            var before = DateTime.Now;
            var parser = new Parser(dataProvider, dependencyBrick.Kernel);
            try
            {
                var buffer = parser.ParseBuffer(dependenciesToLoad, groupId);
                foreach (var depEntry in buffer)
                {
                    var group = depEntry.Key;
                    AddDependencies(group, depEntry.Value, enable);
                }
                var after = DateTime.Now;

                // Evaluation starts only after every group is indexed, so a dependency whose
                // execution changes an attribute read by another freshly loaded group already
                // reaches that group.
                if (isActive)
                {
                    var evalBefore = DateTime.Now;
                    foreach (var group in buffer.Values)
                    {
                        EvaluateDependenciesFrom(group);
                    }
                    var evalAfter = DateTime.Now;
                }
                else
                {
                    foreach (var group in buffer.Values)
                    {
                        loadedWhilePaused.AddRange(group);
                    }
                }
            }
            catch (Exception e)
            {
                dependencyBrick.Kernel.ServicesManager.NotifyError(ArchitectureLayer.Services.ErrorLevel.Critical, "Unable to load a dependency buffer : " + e.Message);
            }
    
            var duration = DateTime.Now - before;
            totalDuration += duration;
        }

        /// <summary>
        /// Loads a module's dependencies file. CheckAndUpdateModuleId validates it against the
        /// dependencies schema and returns a reader; through fileDepName it also gives the name of
        /// an isolated storage file to delete afterwards. Failures are reported as critical errors,
        /// as in the text overload.
        /// </summary>
        public void LoadDependencies(string moduleId, String dependenciesFilePath, bool enable, string groupId)
        {
            var before = DateTime.Now;
            var parser = new Parser(dataProvider, dependencyBrick.Kernel);

            XmlReader dependenciesFileContent = null;
            string fileDepName = null; // Keep this one, even initialized to null (C# compiler doesn't know otherwise it won't compile)
            try
            {
                // The schema path is relative to the data folder and is resolved by the kernel;
                // the resolved path also appears in the validation error message.
                var dependenciesSchemaFilePath = dependencyBrick.Kernel.GetFullAbsoluteDataPath(null, DEPENDENCIES_SCHEMA_PATH);
                var wrongFileValidationError = string.Format("Model file {0} is not valid against the schema {1}", dependenciesFilePath, dependenciesSchemaFilePath);
                dependenciesFileContent = dependencyBrick.CheckAndUpdateModuleId(moduleId, dependenciesFilePath, dependenciesSchemaFilePath, wrongFileValidationError, out fileDepName);

                var buffer = parser.ParseBuffer(dependenciesFileContent, groupId);
                foreach (var depEntry in buffer)
                {
                    var group = depEntry.Key;
                    AddDependencies(group, depEntry.Value, enable);
                }
                var after = DateTime.Now;

                if (isActive)
                {
                    var evalBefore = DateTime.Now;
                    foreach (var group in buffer.Values)
                    {
                        EvaluateDependenciesFrom(group);
                    }
                    var evalAfter = DateTime.Now;
                }
                else
                {
                    foreach (var group in buffer.Values)
                    {
                        loadedWhilePaused.AddRange(group);
                    }
                }
            }
            catch (Exception e)
            {
                dependencyBrick.Kernel.ServicesManager.NotifyError(ArchitectureLayer.Services.ErrorLevel.Critical, "Unable to load a dependency buffer : " + e.Message);
            }
            finally
            {
                // Clean-up runs whether parsing succeeded or not; the zip file is disposed and the
                // reader closed only when a reader was obtained.
                if (dependenciesFileContent != null)
                {
                    dependencyBrick.Kernel.FilesManager.DisposeZipFile();
                    dependenciesFileContent.Close();
                }
                
                // fileDepName is assigned through the out parameter, so it stays null when
                // CheckAndUpdateModuleId throws before returning.
                if (fileDepName != null)
                {
                    if (dependencyBrick != null)
                    {
                        dependencyBrick.DeleteIsolatedStorageFile(fileDepName);
                    }
                }
            }
            

            var duration = DateTime.Now - before;
            totalDuration += duration;
        }
        
        public void LoadDependenciesFile(string dependenciesPath, bool enable)
        {
            LoadDependenciesFile(dependenciesPath, enable, null);
        }

        /// <summary>
        /// Same flow as the text overload but reads from a path; a failure is rethrown as a new
        /// Exception carrying the path and the original message instead of being reported.
        /// </summary>
        public void LoadDependenciesFile(string dependenciesPath, bool enable, string groupId)
        {
            var before = DateTime.Now;
            var parser = new Parser(dataProvider, dependencyBrick.Kernel);

            try
            {
                var buffer = parser.ParseFromFile(dependenciesPath, groupId);
                foreach (var depEntry in buffer)
                {
                    var group = depEntry.Key;
                    AddDependencies(group, depEntry.Value, enable);
                }
                var after = DateTime.Now;

                if (isActive)
                {
                    var evalBefore = DateTime.Now;
                    foreach (var group in buffer.Values)
                    {
                        EvaluateDependenciesFrom(group);
                    }
                    var evalAfter = DateTime.Now;
                }
                else
                {
                    foreach (var group in buffer.Values)
                    {
                        loadedWhilePaused.AddRange(group);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Unable to load a dependency file " + dependenciesPath + ": " + e.Message);
            }

            var duration = DateTime.Now - before;
            totalDuration += duration;
        }

        /// <summary>
        /// Registers each dependency under every attribute it checks and sets its active flag from
        /// enableGroup, then appends to an existing group or stores the list as a new group. A
        /// dependency checking attributes A and B ends up in the lists of both A and B.
        /// </summary>
        private void AddDependencies(string groupName, List<Dependency> dependenciesToAdd, bool enableGroup)
        {
            foreach (var dependency in dependenciesToAdd)
            {
                foreach (var checkedAttribute in dependency.GetCheckedAttributes())
                {
                    AddImpactedDependency(checkedAttribute, dependency);
                }
                // Disabled dependencies are still indexed, so enabling the group later needs no
                // re-registration.
                dependency.isActive = enableGroup;
            }

            if (dependencies.ContainsKey(groupName))
            {
                dependencies[groupName].AddRange(dependenciesToAdd);
            }
            else
            {
                dependencies.Add(groupName, dependenciesToAdd);
            }
        }

        /// <summary>
        /// Subscribes to ValueChanged only when the attribute is first seen, so each change raises
        /// OnAttributeChanged once however many dependencies read the attribute.
        /// </summary>
        private void AddImpactedDependency(IAttribute inputAttribute, Dependency dependency)
        {
            List<Dependency> impactedByThisAttribute;
            if (impactedDependencies.ContainsKey(inputAttribute))
            {
                impactedByThisAttribute = impactedDependencies[inputAttribute];
            }
            else
            {
                impactedByThisAttribute = new List<Dependency>();
                impactedDependencies.Add(inputAttribute, impactedByThisAttribute);
                inputAttribute.ValueChanged += OnAttributeChanged;
            }

            impactedByThisAttribute.Add(dependency);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown group. When the engine is active, every
        /// dependency of the group runs right away, including ones already enabled; when paused,
        /// nothing is run or queued here.
        /// </summary>
        public void EnableDependencies(string groupName)
        {

            lock (this)
            {
                var before = DateTime.Now;
                var group = dependencies[groupName];
                foreach (var dependency in group)
                {
                    dependency.isActive = true;
                }
                if (isActive)
                {
                    EvaluateDependenciesFrom(group);
                }

                var after = DateTime.Now;
            }
        }

        /// <summary>
        /// Only clears the flags; index entries and subscriptions stay in place. As in
        /// EnableDependencies, an unknown group throws KeyNotFoundException.
        /// </summary>
        public void DisableDependencies(string groupName)
        {
            lock (this)
            {
                foreach (var dependency in dependencies[groupName])
                {
                    dependency.isActive = false;
                }
            }
        }

        public void Pause()
        {
            lock (this)
                isActive = false;
        }

        /// <summary>
        /// Runs every dependency queued while paused, in queue order, then empties the queue.
        /// </summary>
        public void Resume()
        {
            lock (this)
            {
                isActive = true;
                EvaluateDependenciesFrom(loadedWhilePaused);
                loadedWhilePaused.Clear();
            }
        }

        public void RegisterAttributeProvider(IParametersManagerPort attributesProvider)
        {
            dataProvider.RegisterAttributeProvider(attributesProvider);
        }
        public void UnregisterAttributeProvider(IParametersManagerPort attributesProvider)
        {
            dataProvider.UnregisterAttributeProvider(attributesProvider);
        }

        public bool GroupExists(string groupName)
        {
            return dependencies.ContainsKey(groupName);
        }

        /// <summary>
        /// Does nothing for an unknown group. When pruning the attribute index, dependencies are
        /// matched by their own groupName field rather than by the dictionary key.
        /// </summary>
        public void UnloadDependenciesFromGroup(string groupName)
        {
            var toRemove = new List<Dependency>();
            var attributesWithoutDep = new List<IAttribute>();
            lock (this)
            {
                if (dependencies.ContainsKey(groupName))
                {
                    dependencies.Remove(groupName);
                    loadedWhilePaused.RemoveAll(d => d.groupName == groupName);

                    //for each impacted attribute
                    foreach (var attribute in impactedDependencies.Keys)
                    {
                        //search the dependency to remove (and already remove it from impactedDependencies list)
                        var impactedDependenciesForAttribute = impactedDependencies[attribute];
                        // Matches are collected first and removed afterwards, because removing
                        // from a list that foreach is enumerating throws
                        // InvalidOperationException.
                        foreach (var dependency in impactedDependenciesForAttribute)
                        {
                            if (dependency.groupName == groupName)
                            {
                                toRemove.Add(dependency);
                            }
                        }
                        foreach (var dependency in toRemove)
                        {
                            impactedDependenciesForAttribute.Remove(dependency);
                        }

                        //if no more impacted dependencies for the attribute, add it to the list of attributes to remove
                        if (impactedDependenciesForAttribute.Count == 0)
                        {
                            // The attribute is unsubscribed now, but it is removed from the
                            // dictionary only after the loop, since changing impactedDependencies
                            // while enumerating its Keys would throw.
                            attributesWithoutDep.Add(attribute);
                            attribute.ValueChanged -= OnAttributeChanged;
                        }
                        toRemove.Clear();
                    }

                    //finally remove attributes with no more dependency
                    foreach (var attributeToRemove in attributesWithoutDep)
                    {
                        impactedDependencies.Remove(attributeToRemove);
                    }
                    attributesWithoutDep.Clear();
                }
            }
        }

        
        /// <summary>
        /// Drops every group, index entry and pending attribute, and unsubscribes from every
        /// indexed attribute.
        /// </summary>
        public void UnloadAllDependencies()
        {
            lock (this)
            {
                foreach (var attribute in impactedDependencies.Keys)
                {
                    attribute.ValueChanged -= OnAttributeChanged;
                }
                modifiedAttributes.Clear();
                impactedDependencies.Clear();
                dependencies.Clear();
            }
        }

        /// <summary>
        /// Handler for every indexed attribute's ValueChanged; it may fire re-entrantly while a
        /// dependency executes.
        /// </summary>
        private void OnAttributeChanged(object sender, IAttribute attribute)
        {
            EvaluateDependenciesFrom(attribute);
        }

        /// <summary>
        /// Records the change and starts a propagation loop only if none is running; inside a
        /// running loop the push alone is enough. The lock uses the same monitor as the public
        /// methods and is re-entrant on one thread, so notifications raised during CheckAndExecute
        /// do not deadlock. While paused, the attribute's dependencies are queued for Resume.
        /// </summary>
        private void EvaluateDependenciesFrom(IAttribute attribute)
        {
            lock(this)
            {
                modifiedAttributes.Push(attribute);

                if (isActive)
                {
                    if (!evaluating)
                    {
                        EvaluateDependenciesFromAttribute();
                    }
                }
                else
                {
                    loadedWhilePaused.AddRange(impactedDependencies[attribute]);
                }
            }
        }

        /// <summary>
        /// Runs each dependency and fully propagates its side effects before moving on to the next.
        /// </summary>
        private void EvaluateDependenciesFrom(IEnumerable<Dependency> toEvaluate)
        {
            foreach (var dependency in toEvaluate)
            {
                EvaluateOneDependency(dependency);
            }
        }

        /// <summary>
        /// Marks evaluation as running so that changes caused by CheckAndExecute are only stacked,
        /// then drains the stack. For example, if D sets B and then C, the stack holds B under C,
        /// so C's dependencies run before B's.
        /// </summary>
        private void EvaluateOneDependency(Dependency toEvaluate)
        {
            evaluating = true;
            toEvaluate.CheckAndExecute();
            while (modifiedAttributes.Count != 0)
            {
                EvaluateDependenciesFromAttribute();
            }
            evaluating = false;
        }

        /// <summary>
        /// Pops attributes until the stack is empty and runs the dependencies indexed under each
        /// one; changes they cause are pushed and picked up by this same loop, so propagation is
        /// iterative.
        /// </summary>
        private void EvaluateDependenciesFromAttribute()
        {
            evaluating = true;
            while (modifiedAttributes.Count != 0)
            {
                var newValue = modifiedAttributes.Pop();
                var toCheck = impactedDependencies[newValue];
                CheckDependencies(toCheck);
            }
            evaluating = false;
        }

        private void CheckDependencies(IEnumerable<Dependency> toCheck)
        {
            foreach (var dependency in toCheck)
            {
                dependency.CheckAndExecute();
            }
        }

        /// <summary>
        /// Clears all state and unsubscribes from every attribute, so the attributes' events no
        /// longer hold a reference to this engine through the handler.
        /// </summary>
        protected override void DoRelease()
        {
            dependencies.Clear();
            modifiedAttributes.Clear();
            foreach (var attribute in impactedDependencies.Keys)
            {
                attribute.ValueChanged -= OnAttributeChanged;
            }
            impactedDependencies.Clear();
            dependencyBrick = null;
        }
    }
}
