/*
 * Serves a POST endpoint that needs a JWT bearer token and finds GuiasIPTU records by a numeric
 * reference, an optional installment and a return type through
 * GuiasIPTUDAO.ProcurarGuiasPorReferencia, answering in JSON with status codes from
 * FENRIDEXWebServices.CodigoRetorno. The reference arrives as text and is turned into an int
 * inside the action. Both GET routes are refused with one fixed error object.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using GalleRex.GalleRex.Data;
using GalleRex.Models;
using GarbeTix.ZalvaBex;
using GarbeTix.ZalvaBex.Data;
using System.Security.Claims;

namespace GalleRex.Controllers
{
    [Route("VELMERIX/api/v1/[controller]")]
    public class ProcurarGuiasPorReferenciaController : ControllerBase
    {
        [HttpGet]
        public JsonResult Get()
        {
            return new JsonResult(new { erroCodigo = 1, mensagem = "Requisições por GET não são aceitas!" }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
        }
        /// <summary>
        /// The id is ignored, so a GET with a trailing segment gets the same error as a bare GET.
        /// </summary>
        [HttpGet("{id}")]
        public JsonResult Get(int? id)
        {
            return new JsonResult(new { erroCodigo = 1, mensagem = "Requisições por GET não são aceitas!" }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
        }
        // POST: VELMERIX/api/v1/ProcurarGuiasPorReferencia
        [Authorize(AuthenticationSchemes = JwtBearerDefaults.AuthenticationScheme)]
        [HttpPost]
        public JsonResult Post([FromBody]EntradaDados valores, [FromServices] GuiasIPTUDAO guiasIPTUDAO)
        {
            // The string is validated before parsing, so blank input, or text that is not an int
            // such as "12a" or "99999999999", gets a 400 instead of a parse exception.
            if (string.IsNullOrWhiteSpace(valores.referencia) || !int.TryParse(valores.referencia, out int referencia))
            {
                return new JsonResult(new { erroCodigo = 1, mensagem = "É necessário Informar Parametros. Procura Geral não é permitida para sua Instituição." }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };

            }

            // The DAO gets the parsed int, not the raw text. A body value of " 42 " becomes 42
            // because int.TryParse accepts surrounding whitespace, and "-5" passes as -5.
            IEnumerable<GuiasIPTU> listaGuiasIPTU = guiasIPTUDAO.ProcurarGuiasPorReferencia(referencia,valores.parcela, valores.tiporetorno);

            // Only null maps to SEM_REGISTROS with an empty GuiasIPTU, while an empty list is
            // returned with SUCESSO.
            if (listaGuiasIPTU == null)
            {
                return new JsonResult(new GuiasIPTU()) { StatusCode = FENRIDEXWebServices.CodigoRetorno.SEM_REGISTROS, ContentType = "application/json; charset=utf-8" };
            }

            return new JsonResult(listaGuiasIPTU) { StatusCode = FENRIDEXWebServices.CodigoRetorno.SUCESSO, ContentType = "application/json; charset=utf-8" };

        }

        // Modelo de dados de envio. (Método POST)
        public class EntradaDados
        {
            /// <summary>
            /// This is bound as text, so a value that is not an int still binds and is then
            /// rejected by the TryParse check in Post.
            /// </summary>
            public string referencia { get; set; }
            public int? parcela { get; set; }
            public string tiporetorno { get; set; }
        }


    }
}
