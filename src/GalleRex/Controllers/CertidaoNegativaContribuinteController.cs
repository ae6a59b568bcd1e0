/*
 * Exposes a bearer-protected POST endpoint that issues a negative taxpayer certificate for a CPF
 * or CNPJ through CertidaoNegativaContribuinteDAO. It rejects blank input and GET requests, and it
 * maps the DAO's outcome to a FENRIDEXWebServices.CodigoRetorno status in a JSON reply.
 */
using GalleRex.GalleRex.Data;
using GalleRex.GalleRex.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using GarbeTix.ZalvaBex;

namespace GalleRex.Controllers
{
    [Route("VELMERIX/api/v1/[controller]")]
    public class CertidaoNegativaContribuinteController : ControllerBase
    {
        [HttpGet]
        public JsonResult Get()
        {
            return new JsonResult(new
            {
                Codigo = 1,
                Descricao = "Requisições por GET não são aceitas!"
            })
            { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
        }

        /// <summary>
        /// The "Bearer" authorization policy guards only this action; Get carries no Authorize
        /// attribute and answers anyone.
        /// </summary>
        [Authorize("Bearer")]
        [HttpPost]
        public JsonResult Post(
            [FromBody]EntradaDados valores,
            [FromServices] CertidaoNegativaContribuinteDAO certidaoNegativaContribuinteDAO)
        {
            // A whitespace-only CpfCnpj counts as missing and returns INVALIDO with Codigo 1, so
            // no open search reaches the database.
            if (string.IsNullOrWhiteSpace(valores.CpfCnpj))
            {
                return new JsonResult(new
                {
                    Codigo = 1,
                    Descricao = "É necessário Informar Parametros. Procura Geral não é permitida para sua Instituição."
                })
                { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
            }

            // A null TipoRetorno is passed through and the DAO takes its default.
            var certidao = certidaoNegativaContribuinteDAO.EmitirCertidaoNegativaContribuinte(valores.CpfCnpj, valores.TipoRetorno);

            // The DAO returns null only when client record 1 or the stored query is missing, which
            // maps to SEM_REGISTROS with an empty certificate. A query that finds no rows yields
            // an empty collection and still goes out as SUCESSO.
            if (certidao == null)
                return new JsonResult(new CertidaoNegativaContribuinte()) { StatusCode = FENRIDEXWebServices.CodigoRetorno.SEM_REGISTROS, ContentType = "application/json; charset=utf-8" };
            else
                return new JsonResult(certidao) { StatusCode = FENRIDEXWebServices.CodigoRetorno.SUCESSO, ContentType = "application/json; charset=utf-8" };
        }

        /// <summary>
        /// Request body bound from JSON: CpfCnpj is the search key and TipoRetorno chooses html or
        /// pdf output.
        /// </summary>
        public class EntradaDados
        {
            public string CpfCnpj { get; set; }
            public string TipoRetorno { get; set; }
        }

    }
}
