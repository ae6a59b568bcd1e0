/*
 * Serves a POST endpoint that needs a JWT bearer token and looks up GuiasIPTU records by a CPF or
 * CNPJ string, an optional installment and a return type through
 * GuiasIPTUDAO.ProcurarGuiasPorCPFCNPJ, returning JSON. Both GET routes are refused with one error
 * object. Status codes come from FENRIDEXWebServices.CodigoRetorno.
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
    public class ProcurarGuiasPorCPFCNPJController : ControllerBase
    {
        [HttpGet]
        public JsonResult Get()
        {
            return new JsonResult(new { erroCodigo = 1, mensagem = "Requisições por GET não são aceitas!" }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
        }
        
        /// <summary>
        /// The id is never read, so a GET with a path segment gets the same rejection as a bare
        /// GET.
        /// </summary>
        [HttpGet("{id}")]
        public JsonResult Get(int? id)
        {
            return new JsonResult(new { erroCodigo = 1, mensagem = "Requisições por GET não são aceitas!" }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
        }
        // POST: VELMERIX/api/v1/ProcurarGuiasPorCPFCNPJ
        [Authorize(AuthenticationSchemes = JwtBearerDefaults.AuthenticationScheme)]
        [HttpPost]
        public JsonResult Post([FromBody]EntradaDados valores, [FromServices] GuiasIPTUDAO guiasIPTUDAO)
        {
            // Only emptiness is checked: the cpfcnpj text is not validated for format or length,
            // and parcela and tiporetorno are forwarded unchecked.
            if (string.IsNullOrWhiteSpace(valores.cpfcnpj))
            {
                return new JsonResult(new { erroCodigo = 1, mensagem = "É necessário Informar Parametros. Procura Geral não é permitida para sua Instituição." }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };

            }

            IEnumerable<GuiasIPTU> listaGuiasIPTU = guiasIPTUDAO.ProcurarGuiasPorCPFCNPJ(valores.cpfcnpj,valores.parcela,valores.tiporetorno);

            // A null result becomes an empty GuiasIPTU object with SEM_REGISTROS, while an empty
            // but non-null list is still sent with SUCESSO.
            if (listaGuiasIPTU == null)
            {
                return new JsonResult(new GuiasIPTU()) { StatusCode = FENRIDEXWebServices.CodigoRetorno.SEM_REGISTROS, ContentType = "application/json; charset=utf-8" };
            }

            return new JsonResult(listaGuiasIPTU) { StatusCode = FENRIDEXWebServices.CodigoRetorno.SUCESSO, ContentType = "application/json; charset=utf-8" };

        }

        public class EntradaDados
        {
            public string cpfcnpj { get; set; }
            /// <summary>
            /// A body that omits parcela binds null, and the DAO receives null rather than 0.
            /// </summary>
            public int? parcela { get; set; }
            public string tiporetorno { get; set; }
        }
    }
    
}
