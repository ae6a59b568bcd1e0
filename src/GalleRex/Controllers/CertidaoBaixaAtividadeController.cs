/*
 * Exposes a bearer-protected POST endpoint that issues a business-closure certificate for a CPF or
 * CNPJ. It delegates the work to CertidaoAtividadeDAO and wraps the result in JSON, with a status
 * code from FENRIDEXWebServices.CodigoRetorno; a GET only returns a fixed refusal.
 */
using GalleRex.GalleRex.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using GarbeTix.ZalvaBex;

namespace GalleRex.Controllers
{
    [Route("VELMERIX/api/v1/[controller]")]
    public class CertidaoBaixaAtividadeController : ControllerBase
    {
        /// <summary>
        /// Answers any GET with the INVALIDO status and a Codigo 1 message saying GET requests are
        /// not accepted, without touching the DAO.
        /// </summary>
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

        [Authorize("Bearer")]
        [HttpPost]
        public JsonResult Post(
            [FromBody]EntradaDados valores,
            [FromServices] CertidaoAtividadeDAO certidaoAtividadeDAO)
        {
            // A blank or whitespace-only CpfCnpj is rejected before any lookup, so a caller cannot
            // ask for every record at once.
            if (string.IsNullOrWhiteSpace(valores.CpfCnpj))
            {
                return new JsonResult(new
                {
                    Codigo = 1,
                    Descricao = "É necessário Informar Parametros. Procura Geral não é permitida para sua Instituição."
                })
                { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
            }

            var certidao = certidaoAtividadeDAO.EmitirCertidaoBaixaAtividade(valores.CpfCnpj, valores.TipoRetorno);

            // A null result maps to SEM_REGISTROS with an empty GuiasIPTU object as the body,
            // while any non-null result is sent back as SUCESSO.
            if (certidao == null)
                return new JsonResult(new Models.GuiasIPTU()) { StatusCode = FENRIDEXWebServices.CodigoRetorno.SEM_REGISTROS, ContentType = "application/json; charset=utf-8" };
            else
                return new JsonResult(certidao) { StatusCode = FENRIDEXWebServices.CodigoRetorno.SUCESSO, ContentType = "application/json; charset=utf-8" };
        }

        public class EntradaDados
        {
            public string CpfCnpj { get; set; }
            public string TipoRetorno { get; set; }
        }

    }
}
