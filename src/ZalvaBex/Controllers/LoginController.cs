/*
 * Checks a user ID and access key against the user store, then the user's access rule, and only
 * then signs a JWT with the process-wide key. Each failure returns JSON at once with its own
 * status code, so later steps run only for a known, allowed user. The token's issuer, audience and
 * lifetime come from the stored user. Its creation and expiry times are returned beside it with
 * the access message.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Principal;
using GarbeTix.ZalvaBex;
using GarbeTix.ZalvaBex.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.Tokens;

namespace ZalvaBex.Controllers
{
    /// <summary>
    /// Issues the JWT that the [Authorize] endpoints ask for, to a user whose key matches and whose
    /// access rule in Acessos is open now.
    /// </summary>
    [Route("VELMERIX/api/v1/[controller]")]
    public class LoginController : ControllerBase
    {
        // POST: VELMERIX/api/v1/Login
        [AllowAnonymous]
        [HttpPost]
        public JsonResult Post([FromBody]FENRIDEXUsuarios usuario,
                               [FromServices]JNUsuariosDAO usuariosDAO,
                               [FromServices]FENRIDEXAcessosDAO fenridexAcessosDAO,
                               [FromServices]SigningConfigurations signingConfigurations)
        {
            // Only UserID is checked for blank. A missing AccessKey reaches the comparison below
            // and fails unless the stored key equals it.
            if (string.IsNullOrWhiteSpace(usuario.UserID))
            {
                return new JsonResult(new { erroCodigo = 1, mensagem = "É necessário Informar o UserID e a AccessKey." }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
            }

            FENRIDEXUsuarios usuarioBase = usuariosDAO.Find(usuario.UserID);

            // An unknown user and a wrong key give the same reply, which does not say which one
            // was wrong.
            if (usuarioBase == null || usuarioBase.AccessKey != usuario.AccessKey)
            {
                return new JsonResult(new { Autenticado = false, Mensagem = "Usuário ou chave de acesso inválidos!" }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.NAO_AUTENTICADO, ContentType = "application/json; charset=utf-8" };
            }

            // The DAO is passed as its own first argument. The rule is looked up by the stored
            // user's Id, not by the ID that was sent.
            FENRIDEXAcessos acesso = fenridexAcessosDAO.VerificarAcesso(fenridexAcessosDAO, FENRIDEXAcessos.FENRIDEXAcessoTipoObjeto.Usuarios, usuarioBase.Id);

            if (!acesso.Autenticado)
            {
                return new JsonResult(new { Autenticado = false, acesso.Mensagem }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.NAO_AUTENTICADO, ContentType = "application/json; charset=utf-8" };
            }

            // The Jti claim is a fresh GUID without dashes, giving each token its own ID.
            ClaimsIdentity identity = new ClaimsIdentity(new GenericIdentity(usuarioBase.UserID, "Login"),
                                                         new[] { new Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString("N")) });

            // Local time. With TempoValidadeToken at 3600, a token created at 10:00:00 expires at
            // 11:00:00, and Startup's zero ClockSkew refuses it from that second.
            DateTime criado = DateTime.Now;
            DateTime expiracao = criado.AddSeconds(usuarioBase.TempoValidadeToken);

            var handler = new JwtSecurityTokenHandler();
            SecurityToken securityToken = handler.CreateToken(new SecurityTokenDescriptor
            {
                Issuer = usuarioBase.EmissorToken,
                Audience = usuarioBase.AudienceToken,
                SigningCredentials = signingConfigurations.SigningCredentials,
                Subject = identity,
                NotBefore = criado,
                Expires = expiracao
            });

            // Both times are formatted as yyyy-MM-dd HH:mm:ss in local time, with no offset.
            return new JsonResult(new
            {
                Autenticado = true,
                Criado = criado.ToString("yyyy-MM-dd HH:mm:ss"),
                Expiracao = expiracao.ToString("yyyy-MM-dd HH:mm:ss"),
                TokenAcesso = handler.WriteToken(securityToken),
                acesso.Mensagem
            }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.OK, ContentType = "application/json; charset=utf-8" };
        }
    }
}
