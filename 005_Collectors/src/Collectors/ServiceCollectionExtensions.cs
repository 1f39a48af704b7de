/*
 * Reads collector plugin settings and registers each configured collector as a singleton
 * ICollector, together with a ConfigurationAccessor that carries that collector's settings
 * section. System collectors are registered first, then the list for the given product if one
 * exists. A class is found either by type name or inside a plugin assembly file. A plugin file is
 * loaded once per path, checked for a matching public key token, and cached in a static dictionary
 * for the life of the process.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MeldaLin.Connect.Collectors.Common
{
    public static class ServiceCollectionExtensions
    {
        //Collectors cannot be loaded into different context in one process, must load one by one.
        private static readonly Dictionary<string, Assembly> collectorPlugins = new Dictionary<string, Assembly>();

        public static IServiceCollection AddCollectors(this IServiceCollection services, IConfigurationSection configurationSection, string product)
        {
            // Binding fills SystemCollectors. ProductCollectors is a public field, which the
            // configuration binder does not fill, so it is bound explicitly from its own section
            // below.
            CollectorPluginOptions collectorPluginOptions = new CollectorPluginOptions();
            configurationSection.Bind(collectorPluginOptions);

            var systemCollectorSection = configurationSection.GetSection("SystemCollectors");
            var productSection = configurationSection.GetSection("ProductCollectors");
            productSection.Bind(collectorPluginOptions.ProductCollectors);

            //add collector options to dependency injection container as a singleton service.
            services.AddSingleton(collectorPluginOptions);

            //load system collectors.
            LoadCollectors(services, collectorPluginOptions.SystemCollectors, systemCollectorSection);

            //load product specific collectors.
            if (collectorPluginOptions.ProductCollectors.ContainsKey(product))
            {
                // The product name must match a key under ProductCollectors; otherwise only system
                // collectors are registered.
                LoadCollectors(services, collectorPluginOptions.ProductCollectors[product], productSection.GetSection(product));
            }

            return services;
        }

        /// <summary>
        /// Options and section children are paired by position: the entry at index i takes its
        /// settings from the i-th child, so both lists must keep the same order. If the section has
        /// fewer children than the list has entries, ElementAt throws.
        /// </summary>
        private static void LoadCollectors(IServiceCollection services, List<CollectorOptions> collectors, IConfigurationSection configurationSection)
        {
            //Get all collector configurations.
            var configs = configurationSection.GetChildren();

            // Add all collector 
            for (int index = 0; index < collectors.Count; index++)
            {
                var option = collectors[index];
                // The index still advances past a null entry, so the pairing with the children
                // stays aligned.
                if (null == option)
                {
                    continue;
                }

                Type type;

                //If Assamble not specified, means this collector class inhert form MeldaLin.Connect.Collectors.Common
                if (string.IsNullOrEmpty(option.Assamble))
                {
                    // If the 'class' is a FQN find the class via its the Type
                    // https://docs.microsoft.com/en-us/dotnet/api/system.type.gettype?view=netcore-3.1#System_Type_GetType_System_String_
                    type = Type.GetType(option.Class);
                }
                else
                {
                    // A cached assembly skips both the load and the key token check.
                    if (!collectorPlugins.TryGetValue(option.Assamble, out var plugin))
                    {
                        plugin = Assembly.LoadFrom(option.Assamble);
                        if (null == plugin)
                        {
                            throw new ArgumentException($"Error loading collector, Assembly:{option.Assamble} Collector:{option.Name}");
                        }

                        // The plugin must be signed with the same key as this assembly.
                        var pluginToken = plugin.GetName()?.GetPublicKeyToken();
                        // Tokens match when they have equal length and equal bytes, or when both
                        // are null.
                        var currentToken = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                        if (!IsEqual(pluginToken, currentToken))
                        {
                            throw new Exception($"Invalid plugin signature, Assembly: {plugin}");
                        }

                        collectorPlugins.TryAdd(option.Assamble, plugin);
                    }

                    // Returns null when the class is not in the plugin; that case is rejected
                    // below.
                    type = plugin.GetType(option.Class);
                }

                if (null == type)
                {
                    throw new ArgumentException($"Error loading collector, Assembly:{option.Assamble} Collector:{option.Name}");
                }

                // Create the concrete type at runtime.
                var genericType = typeof(ConfigurationAccessor<>).MakeGenericType(new[] { type });
                if (null == genericType)
                {
                    throw new ArgumentException($"Get loading configurations, Assembly:{option.Assamble} Collector:{option.Name}");
                }

                var configuration = configs?.ElementAt(index);

                if (null != configuration)
                {
                    var obj = Activator.CreateInstance(genericType, configuration);
                    if (null != obj)
                    {
                        // Inserted at position 0 rather than appended. The container resolves the
                        // last registration of a type, so any other registration of this accessor
                        // type placed later in the collection takes precedence.
                        services.Insert(0, ServiceDescriptor.Singleton(genericType, obj));
                    }
                }

                // Each collector is a separate ICollector registration; CollectorService later
                // resolves all of them as a list.
                services.Add(new ServiceDescriptor(typeof(ICollector), type, ServiceLifetime.Singleton));
            }
        }

        /// <summary>
        /// Compares two public key tokens byte by byte. Both null counts as equal and one null as
        /// unequal; for example, {1,2} against {1,3} fails at index 1.
        /// </summary>
        private static bool IsEqual(byte[] byte1, byte[] byte2)
        {
            if (byte1 == null && byte2 == null)
            {
                return true;
            }

            if (byte1 == null || byte2 == null)
            {
                return false;
            }

            if (byte1.Length != byte2.Length)
            {
                return false;
            }

            for (int index = 0; index < byte1.Length; index++)
            {
                if (byte1[index] != byte2[index])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
