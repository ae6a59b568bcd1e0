-- Configuration rows that go with the stand-in tax database (stubs/tributos.sql).

INSERT INTO Clientes (Id, Nome, CNPJ, TipoCobranca, Convenio, CodigoBanco, Carteira, Variacao, Agencia, Conta,
                      Endereco, Numero, Bairro, Cidade, UF, CEP, SetorTributario)
VALUES (1, 'Prefeitura Municipal de Lanronor', '12345678000195', 0, 1234, 1, '18', '019', '1234-5', '98765-4',
        'Praça da Matriz', '100', 'Centro', 'Lanronor', 'MG', '35500-000', 'Departamento de Tributos');

INSERT INTO Usuarios (Id, UserID, AccessKey, Identificação, IP, TempoValidadeToken)
VALUES (1, 'banco', 'chave-banco', 'Banco arrecadador', '127.0.0.1', 3600),
       (2, 'suspenso', 'chave-suspenso', 'Usuário suspenso', '127.0.0.1', 3600);

INSERT INTO Acessos (Id, TipoObjeto, IdObjeto, Ativo, DataMaximaUso, HoraInicialAcesso, HoraFinalAcesso, MensagemBloqueio, MensagemBloqueioHorario)
VALUES (1, 'USUARIOS', 1, 1, NULL, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 'Usuário bloqueado.', 'Fora do horário de acesso. '),
       (2, 'USUARIOS', 2, 0, NULL, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 'Usuário suspenso. Procure a Prefeitura.', 'Fora do horário de acesso. ');

-- Services and their methods. Each ComandoSQL ends where its DAO appends the value or its ?marker?.
INSERT INTO Servicos (Id, Nome, Ativo, DataMaximaUso, MensagemBloqueio, HoraInicialAcesso, HoraFinalAcesso, MensagemBloqueioHorario)
VALUES (1, 'IPTU', 1, NULL, 'Serviço bloqueado.', '2000-01-01 00:00:00', '2099-12-31 23:59:59', 'Fora do horário de acesso. '),
       (2, 'CERTIDOES', 1, NULL, 'Serviço bloqueado.', '2000-01-01 00:00:00', '2099-12-31 23:59:59', 'Fora do horário de acesso. ');

INSERT INTO Metodos (Id, IdServico, Metodo, ComandoSQL)
VALUES (1, 1, 'ProcurarGuiasPorReferencia', 'SELECT * FROM Guias WHERE Referencia ='),
       (2, 1, 'ProcurarGuiasPorCPFCNPJ', 'SELECT * FROM Guias WHERE CPFCNPJ ='),
       (3, 2, 'EmitirCertidaoNegativaContribuinte', 'SELECT * FROM Contribuintes WHERE CPFCNPJ = '),
       (4, 2, 'EmitirCertidaoNegativaImovel', 'SELECT * FROM Imoveis WHERE Referencia = '),
       (5, 2, 'EmitirCertidaoBaixaAtividade', 'SELECT * FROM Atividades WHERE CPFCNPJ = ');

INSERT INTO Acessos (Id, TipoObjeto, IdObjeto, Ativo, DataMaximaUso, HoraInicialAcesso, HoraFinalAcesso, MensagemBloqueio, MensagemBloqueioHorario)
VALUES (3, 'SERVIÇOS', 1, 1, NULL, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 'Serviço bloqueado.', 'Fora do horário de acesso. '),
       (4, 'SERVIÇOS', 2, 1, NULL, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 'Serviço bloqueado.', 'Fora do horário de acesso. ');
