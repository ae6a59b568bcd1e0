/*
 * Registers the services and the request pipeline. A new DAO is built on each resolution, one
 * IConverter serves every PDF conversion, and JWT bearer authentication checks tokens signed with
 * the single SigningConfigurations key. Controllers also come from the assembly holding
 * LoginController, so its Login endpoint issues the tokens this configuration validates.
 */
using System;
using DinkToPdf;
using DinkToPdf.Contracts;
using GalleRex.GalleRex.Data;
using GarbeTix.ZalvaBex;
using GarbeTix.ZalvaBex.Data;
using GarbeTix.ZalvaBex.Models;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using ZalvaBex;
using ZalvaBex.Controllers;

namespace GalleRex
{
    public class Startup
    {
        public void ConfigureServices(IServiceCollection services)
        {
            // Transient, so every resolution gets a new DAO instance.
            services.AddTransient<GuiasIPTUDAO>();
            services.AddTransient<CertidaoNegativaContribuinteDAO>();
            services.AddTransient<CertidaoNegativaImovelDAO>();
            services.AddTransient<CertidaoAtividadeDAO>();
            services.AddTransient<FENRIDEXServicosDAO>();
            services.AddTransient<FENRIDEXAcessosDAO>();
            services.AddTransient<JNUsuariosDAO>();
            // One converter for the whole process, shared by concurrent requests, which is why it
            // is the synchronized kind.
            services.AddSingleton<IConverter>(new SynchronizedConverter(new PdfTools()));

            // One key pair for the whole process: the tokens it signs are validated with it.
            var signingConfigurations = new SigningConfigurations();
            services.AddSingleton(signingConfigurations);

            // A fresh FENRIDEXUsuarios only supplies the expected issuer and audience.
            // LoginController signs with the stored user's values, so tokens pass only while the
            // two agree.
            var usuario = new FENRIDEXUsuarios();
            services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(opcoes =>
            {
                // With ClockSkew at zero, a token is refused from its exact expiry instant, with
                // no default five-minute grace.
                opcoes.TokenValidationParameters = new TokenValidationParameters
                {
                    IssuerSigningKey = signingConfigurations.Key,
                    ValidIssuer = usuario.EmissorToken,
                    ValidAudience = usuario.AudienceToken,
                    ValidateIssuerSigningKey = true,
                    ValidateLifetime = true,
                    ClockSkew = TimeSpan.Zero
                };
            });
            // The "Bearer" policy lets an endpoint that names it require a user authenticated by
            // the JWT scheme.
            services.AddAuthorization(auth => auth.AddPolicy("Bearer", new AuthorizationPolicyBuilder()
                .AddAuthenticationSchemes(JwtBearerDefaults.AuthenticationScheme)
                .RequireAuthenticatedUser().Build()));

            // AddApplicationPart makes MVC also discover the controllers compiled into
            // LoginController's assembly.
            services.AddControllers().AddApplicationPart(typeof(LoginController).Assembly);
        }

        public void Configure(IApplicationBuilder app)
        {
            // Authentication and authorization must sit between UseRouting and UseEndpoints, so
            // the chosen endpoint's [Authorize] or [AllowAnonymous] is known before it runs.
            app.UseRouting();
            app.UseAuthentication();
            app.UseAuthorization();
            app.UseEndpoints(endpoints => endpoints.MapControllers());
        }
    }
}
