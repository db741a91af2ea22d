/*
 * Discovers expert advisors exported under the IExpertAdvisor contract by assemblies in the
 * configured experts directory, through a MEF directory catalog that the constructor builds once.
 * Queries walk the catalog's part definitions and keep those with an IExpertAdvisor export whose
 * type passes a predicate. They yield descriptors that pair that type with a lazy constructor.
 * Type-load failures during listing or construction are rethrown with each loader message, plus
 * any fusion log. The public queries either exclude MqlApi or match one type and assembly name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.ComponentModel.Composition.ReflectionModel;
using System.IO;
using System.Linq;
using System.Text;

namespace BravaTro {
    public class ExpertsRepository {
        public ExpertsRepository() {
            _container = CreateCompositionContainer();
        }

        /// <summary>
        /// Runs action and returns its result; only a ReflectionTypeLoadException is caught, and
        /// other exceptions pass through unchanged.
        /// </summary>
        static T FusionLog<T>(Func<T> action) {
            try {
                return action();
            }
            catch(System.Reflection.ReflectionTypeLoadException exception) {
                StringBuilder displayMessage = new StringBuilder();
                // Each loader exception contributes its message, then its fusion log if it is a
                // FileNotFoundException with a non-empty one, then a blank separator line.
                foreach(Exception subException in exception.LoaderExceptions) {
                    displayMessage.AppendLine(subException.Message);

                    if(subException is FileNotFoundException) {
                        FileNotFoundException fileNotFoundException = subException as FileNotFoundException;
                        if(!string.IsNullOrEmpty(fileNotFoundException.FusionLog)) {
                            displayMessage.AppendLine("Fusion Log:");
                            displayMessage.AppendLine(fileNotFoundException.FusionLog);
                        }
                    }

                    displayMessage.AppendLine();

                }

                string errorMessage = displayMessage.ToString();

                // The original exception stays as the inner exception, so its LoaderExceptions
                // remain reachable.
                throw new Exception(errorMessage, exception);
            }       
        }

        public IEnumerable<ExpertDescriptor> Query() {
            // Lists every exported expert whose type is not MqlApi.
            return QueryFiltered(t => t != typeof(MqlApi));
        }

        IEnumerable<ExpertDescriptor> QueryFiltered(Func<Type, bool> typePredicate) {
            // The parts are listed inside FusionLog, so a type-load error gets its message; each
            // enumeration wraps them in new Lazy wrappers over the same parts.
            return (FusionLog<IEnumerable<ExpertDescriptor>>(() =>
                    QueryUnfiltered(typePredicate).ToArray()))
                .Select(e => new ExpertDescriptor {
                    ExpertType = e.ExpertType,
                    Constructor = new Lazy<IExpertAdvisor>(() => 
                        FusionLog<IExpertAdvisor>(() => e.Constructor.Value))
                });
        }

 
      
        /// <summary>
        /// An iterator, so nothing is read from the catalog until the caller enumerates the result.
        /// </summary>
        IEnumerable<ExpertDescriptor> QueryUnfiltered(Func<Type, bool> typePredicate) {        
            Type expectedContractType = typeof(IExpertAdvisor);
            var expectedContractName = AttributedModelServices.GetContractName(expectedContractType);
 
            Func<ExportDefinition, bool> exportDefForContract = exportDef => exportDef.ContractName == expectedContractName;
         
            var query =
                from partDef in _container.Catalog.Parts
                where partDef.ExportDefinitions.Any(exportDefForContract)
                select partDef;
            
            foreach(var partDef in query) {
                // Reading Value resolves the part's type so the predicate can test it.
                var expertType = ReflectionModelServices.GetPartType(partDef).Value;
                // Filtering happens before CreatePart, so a rejected type never gets a part.
                if(!typePredicate(expertType)) {
                    continue;
                }
            
                var exportDef = partDef.ExportDefinitions.First(exportDefForContract);
                // Each descriptor gets its own part, created from the definition rather than
                // through _container; the export value is built on the first Constructor.Value and
                // cached by the Lazy after that.
                var part = partDef.CreatePart();
                Func<IExpertAdvisor> constructor = () => (IExpertAdvisor)part.GetExportedValue(exportDef);
                var lazyConstructor = new Lazy<IExpertAdvisor>(constructor);
                ExpertDescriptor desc = new ExpertDescriptor { ExpertType = expertType, Constructor = lazyConstructor };
                yield return desc;
            }       
        }

        public struct ExpertDescriptor {
            public Type ExpertType;
            public Lazy<IExpertAdvisor> Constructor;
        }

        static string ExpertsDirPath { get { return ConfigSettings.SharedSettings.ExpertsDirPath; } }

        static CompositionContainer CreateCompositionContainer() {
            if(!Directory.Exists(ExpertsDirPath)) {
                // The message names the config setting and the missing path.
                throw new DirectoryNotFoundException(string.Format("'ExpertsDirPath' in bravatro.config file specifies a directory that doesn't exist - '{0}'.", ExpertsDirPath));
            }
            DirectoryCatalog catalog = new DirectoryCatalog(ExpertsDirPath);
            CompositionContainer container = new CompositionContainer(catalog);
            return container;
        }

        // Returns the first expert found filtered by type name and assembly name.
        public ExpertDescriptor? FindExpertByTypeName(string className, string assemblyName) {
            // Null or empty names return null instead of running a query.
            if(string.IsNullOrEmpty(className)) {
                return null;
            }
            if(string.IsNullOrEmpty(assemblyName)) {
                return null;
            }
            // className must match the namespace-qualified full name, while assemblyName may be
            // either the simple assembly name or the full display name.
            Func<Type, bool> typePredicate =
                t => t.FullName == className &&
                     (t.Assembly.GetName().Name == assemblyName || t.Assembly.FullName == assemblyName);

            // Every match is listed and the first is returned in catalog order; any further
            // duplicates are ignored.
            var allFilteredExperts = QueryFiltered(typePredicate).ToArray();
            if(allFilteredExperts.Length <= 0) {
                return null;
            }

            return allFilteredExperts.First();
        }

        /// <summary>
        /// Set once in the constructor and shared by every query.
        /// </summary>
        readonly CompositionContainer _container;
    }
}
