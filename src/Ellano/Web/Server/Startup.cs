/*
 * Configures services and the request pipeline, with two modes chosen by
 * ConfigurationRegistry.IsInMaintenance. In normal mode it registers optional CORS, MVC, script
 * and CSS bundles, compression, SignalR and the shared service collection. It then builds a
 * pipeline that ends in controllers and hubs. In maintenance mode it registers nothing and serves
 * only a static maintenance page.
 */
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using gs = Ellano.Dependency.ServiceConfig;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.Extensions.FileProviders;
using Ellano.Configurations;
using Ellano.Platform.Server;
using Galmelio.Server.Web.Models;
using Ellano.Platform.Analytics.Resources;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Membership.Resources;
using Ellano.Platform.Forms.Resources;

namespace Ellano.Web.Server;

public class Startup : Ellano.Platform.Server.StartupBase
{
    private readonly string AllowSpecificOrigins = "_AllowSpecificOrigins";
    /// <summary>
    /// The name must match between AddPolicy and UseCors, since UseCors looks the policy up by this
    /// string.
    /// </summary>
    private readonly string AllowAllOrigins = "_AllowAllOrigins";
    /// <summary>
    /// The host runs the constructor before ConfigureServices, so ConfigurationRegistry has the
    /// configuration before IsInMaintenance is first queried.
    /// </summary>
    public Startup(IConfiguration configuration)
    {
        this.Configuration = configuration;
        ConfigurationRegistry.Config(this.Configuration);
    }
    public void ConfigureServices(IServiceCollection services)
    {
        // These process-wide switches are read by the Npgsql driver and must be set before any
        // database use; they select the legacy timestamp mapping and turn off conversion of
        // DateTime min and max values to infinity.
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        AppContext.SetSwitch("Npgsql.DisableDateTimeInfinityConversions", true);
        if (!ConfigurationRegistry.IsInMaintenance())
        {
            // A missing or unparsable value leaves corsEnabled false, so CORS stays off.
            bool.TryParse(this.Configuration["CorsSettings:enabled"], out bool corsEnabled);
            if (!corsEnabled) { /*do nothing*/
            }
            else
            {
                // This policy accepts any origin, header and method.
                services.AddCors(options => options.AddPolicy(AllowAllOrigins, builder =>
                {
                    builder.AllowAnyOrigin();
                    builder.AllowAnyHeader();
                    builder.AllowAnyMethod();
                }));
            }

            services.AddMvc();
            services.AddWebOptimizer(pipeline =>
                {
                    // Rooted at the process's current directory, not the content root, so the
                    // script paths resolve only when the app starts from its own folder.
                    PhysicalFileProvider scriptFileProvider = new PhysicalFileProvider(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot"));

                    // Files are joined in the order listed, so a library such as jQuery must come
                    // before the scripts that use it.
                    pipeline.AddJavaScriptBundle("/bundle/login.library.js",
                        "libs/jquery/jquery.min.js",
                        "libs/sammy/sammy-latest.min.js",
                        "libs/jquery-toast/jquery.toast.min.js",
                        "libs/popper.js/popper.js",
                        "libs/bootstrap-5.2/js/bootstrap.bundle.min.js",
                        "libs/bootstrap-bootbox/bootbox.min.js",
                        "signalr/signalr.js",
                        "tenants/themes/compact/components/dashboard/wizard.js",
                        "libs/simplebar/simplebar.min.js",
                        "libs/summernote/summernote.min.js",
                        "libs/jquery.sortable/jquery.sortable.js",
                        "libs/jquery/ui/jquery-ui.min.js",
                        "libs/floatinglabels/floatinglabel.js",
                        "libs/bootstrap/js/dropdown-bootstrap-extended.js",
                        "libs/jquery-toggles/toggles.min.js",
                        "libs/handlebars/handlebars.min.js",
                        "libs/jquery.counterup/jquery.counterup.min.js",
                        "libs/select2/js/select2.min.js",
                        "libs/moment/moment.min.js",
                        "libs/daterangepicker/daterangepicker.js",
                        "libs/gpslocation/jquery.geocomplete.js",
                        "libs/jquery/ui/jquery-ui.js",
                        "libs/jquery-slimscroll/jquery.slimscroll.min.js",
                        "libs/chartjs/chart.min.js",
                        "libs/chartjs/chartjs-plugin-datalabels.js",
                        "libs/mobile/jquerySwipeHandler.js",
                        "libs/jquery/pagination/jquery.pagination.js",
                        "libs/parsley/parsley.min.js",
                        "libs/querybuilder/sql-parser.min.js",
                        "libs/dragula/dist/dragula.min.js",
                        "libs/querybuilder/query-builder.standalone.min.js",
                        "libs/querybuilder/query-builder.min.js",
                        "libs/tabulator-tables/js/tabulator.min.js",
                        "libs/dragula/dist/init.js",
                        "libs/bootstrap-datepicker/bootstrap-datepicker.min.js",
                        "libs/nestable/jquery.nestable.js",
                        "libs/intelinput/intltelinput.js",
                        "libs/intelinput/utils.js",
                        "libs/inputmask/jquery.inputmask.min.js").UseFileProvider(scriptFileProvider);


                    // No file provider is set here, so these paths resolve against the default web
                    // root.
                    pipeline.AddCssBundle("/bundle/style.min.css",
                    "/libs/jquery-toast/jquery.toast.min.css",
                     "/libs/pre.loader/preloader.css",
                     "/libs/owl.carousel/assets/owl.carousel.min.css",
                     "/libs/owl.carousel/assets/owl.theme.default.min.css",
                     "/libs/select2/css/select2.min.css",
                     "/libs/bootstrap-5.2/css/bootstrap.min.css",
                     "/libs/bootstrap-datepicker/bootstrap-datepicker.min.css",
                     "/libs/dragula/dist/style.css",
                     "/libs/tabulator-tables/css/bootstrap/tabulator_bootstrap4.min.css",
                     "/libs/vectormap/jquery-jvectormap-2.0.3.css",
                     "/libs/dragula/dist/dragula.min.css",
                     "/libs/querybuilder/query-builder.default.min.css",
                     "/libs/jquery-toggles/css/themes/toggles-light.css",
                     "/tenants/themes/compact/components/nav/nav.style.css",
                     "/tenants/themes/compact/css/style.basic.css",
                     "/libs/summernote/summernote.css");
                });

            services.AddControllers().AddXmlSerializerFormatters();
            services.AddResponseCompression();
            services.AddSignalR(o =>
            {
                // 20971520 is 20 × 1024 × 1024, a 20 MiB limit on each incoming hub message.
                o.MaximumReceiveMessageSize = 20971520;
            });
            // Runs after the framework services are added, so the shared registration sees them in
            // the collection.
            gs.BuildCollection(services);
        }
    }

    /// <summary>
    /// Middleware order matters: the default-file rewrite and the bundler must run before static
    /// files, and authorization must sit between routing and endpoints.
    /// </summary>
    public void Configure(IApplicationBuilder app, IWebHostEnvironment env, IHostApplicationLifetime appLifetime)
    {

        if (!ConfigurationRegistry.IsInMaintenance())
        {


            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // Reads the same key as ConfigureServices, so UseCors runs only when the policy was
            // actually registered.
            bool.TryParse(this.Configuration["CorsSettings:enabled"], out bool corsEnabled);
            if (corsEnabled) { app.UseCors(AllowAllOrigins); }
            app.UseHttpsRedirection();
            // Placed before the static-file and bundle middleware so that their responses can be
            // compressed.
            app.UseResponseCompression();
            app.UseDefaultFiles();
            app.UseWebOptimizer();
            app.UseStaticFiles();
            app.UseRouting();

            app.UseAuthorization();

            RegisterDependencies();
            // Before the endpoints, so the first request fills the hub registry (a routed request
            // never reaches a middleware added after UseEndpoints).
            app.Use(async (context, next) =>
            {
                // Runs on every request before endpoint dispatch, then passes control on.
                context.RequestServices.GetEllanoHubServices();
                await next();
            });
            app.UseEndpoints(endpoints =>
            {

                endpoints.MapControllers();
                endpoints.MapEllanoHubs();
            });

            RegisterRequiredServices();
            RegisterCommonDataBases();
            RegisterEvents();
            // The host calls these at startup, at the start of shutdown and after shutdown.
            appLifetime.ApplicationStarted.Register(OnStarted);
            appLifetime.ApplicationStopping.Register(OnStopping);
            appLifetime.ApplicationStopped.Register(OnStopped);
        }
        else
        {
            // In maintenance mode, a request for "/" is rewritten to /settings/maintenance.html
            // and served as a static file; no controllers or hubs are mapped.
            var defaultFileOptions = new DefaultFilesOptions();
            defaultFileOptions.DefaultFileNames.Clear();
            defaultFileOptions.DefaultFileNames.Add("settings/maintenance.html");
            app.UseDefaultFiles(defaultFileOptions);
            app.UseStaticFiles();
        }
    }


    /// <summary>
    /// The bodies are empty, so these registrations have no visible effect.
    /// </summary>
    private void OnStarted()
    {
    }
    private void OnStopping()
    {
    }

    private void OnStopped()
    {
    }
}
