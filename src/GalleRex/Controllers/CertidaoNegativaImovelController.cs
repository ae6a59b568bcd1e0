/*
 * Serves a POST endpoint that needs a JWT bearer token. It reads a reference and a return type
 * from the JSON body and returns, as JSON, the certificate list that
 * CertidaoNegativaImovelDAO.EmitirCertidaoNegativaImovel builds for that reference. A bare GET
 * gets a fixed error object instead. Each response takes its status code from
 * FENRIDEXWebServices.CodigoRetorno and uses a UTF-8 JSON content type.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using GalleRex.GalleRex.Data;
using GalleRex.GalleRex.Models;
using GarbeTix.ZalvaBex;
using GarbeTix.ZalvaBex.Data;
using System.Security.Claims;

namespace GalleRex.Controllers
{
    [Route("VELMERIX/api/v1/[controller]")]
    public class CertidaoNegativaImovelController : ControllerBase
    {
        [HttpGet]
        public JsonResult Get()
        {
            return new JsonResult(new { erroCodigo = 1, mensagem = "Requisições por GET não são aceitas!" }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
        }
        // POST: VELMERIX/api/v1/CertidaoNegativaImovel
        [Authorize(AuthenticationSchemes = JwtBearerDefaults.AuthenticationScheme)]
        [HttpPost]
        public JsonResult Post([FromBody]EntradaDados valores, [FromServices] CertidaoNegativaImovelDAO certidaoNegativaImovelDAO)
        {
            // A blank or whitespace-only Referencia is rejected before the DAO is reached, while
            // TipoRetorno is not checked here and passes through as sent.
            if (string.IsNullOrWhiteSpace(valores.Referencia))
            {
                return new JsonResult(new { erroCodigo = 1, mensagem = "É necessário Informar Parametros. Procura Geral não é permitida para sua Instituição." }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" }; 

            }

            IEnumerable<CertidaoNegativaImovel> listaCertidoes = certidaoNegativaImovelDAO.EmitirCertidaoNegativaImovel(valores.Referencia,valores.TipoRetorno);

            // Only null counts as no records and yields an empty CertidaoNegativaImovel object
            // with SEM_REGISTROS, while a non-null but empty sequence still goes out as SUCESSO.
            if (listaCertidoes == null)
            {
                return new JsonResult(new CertidaoNegativaImovel()) { StatusCode = FENRIDEXWebServices.CodigoRetorno.SEM_REGISTROS, ContentType = "application/json; charset=utf-8" };
            }

            return new JsonResult(listaCertidoes) { StatusCode = FENRIDEXWebServices.CodigoRetorno.SUCESSO, ContentType = "application/json; charset=utf-8" };

        }

        // Modelo de dados de envio. (Método POST)
        public class EntradaDados
        {
            public string Referencia { get; set; }
            public string TipoRetorno { get; set; }
        }


    }
}
